/*
 * Contract for a named filter that tests an item against a criteria of the same type.
 */
namespace BrinoNo.Common.Filtering.Interfaces
{
    public interface ISearchFilter<T>
    {
        string Name { get; set; }
        string Guid { get; set; }
        bool Belongs(T item, T criteria);
    }
}
