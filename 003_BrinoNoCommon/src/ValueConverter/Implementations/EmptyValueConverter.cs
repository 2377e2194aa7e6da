using BrinoNo.Common.ValueConverter.Interfaces;

namespace BrinoNo.Common.ValueConverter.Implementations
{
    /// <summary>
    /// Hands the value back unchanged.
    /// </summary>
    public class EmptyValueConverter : IValueConverter<object, object>
    {
        public object Convert(object val, bool appendUnitSymbol = true)
        {
            return val;
        }
    }
}
