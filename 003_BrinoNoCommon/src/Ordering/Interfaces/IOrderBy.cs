/*
 * Named, identified contract that returns an ordered form of the given items.
 */
namespace BrinoNo.Common.Ordering.Interfaces
{
    public interface IOrderBy<T>
    {
        string Name { get; set; }
        string Guid { get; set; }
        T Order(T items);
    }
}
