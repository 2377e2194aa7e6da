/*
 * Contract for a named, identified filter that tests items and can be reset.
 */
namespace BrinoNo.Common.Filtering.Interfaces
{
    public interface IFilter<T>
    {
        string Name { get; set; }
        string Guid { get; set; }
        bool Belongs(T item);
        void Reset();
    }
}
