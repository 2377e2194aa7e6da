/*
 * Contract for one key part: a provider reads a raw value from an item, a formatter transforms it,
 * and the split, member-index and letter-count settings shape the result.
 */
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.Grouping
{
    public interface IKeyProvider<T>
    {
        string Guid { get; set; }
        string Name { get; set; }
        IValueProvider<T, object> KeyValueProvider { get; set; }
        IValueProvider<object, object> KeyValueFormatter { get; set; }
        string SplitValueCharacter { get; set; }
        int TakeSplitMember { get; set; }
        int NumberOfLetters { get; set; }

        object Provide(T item);
    }
}
