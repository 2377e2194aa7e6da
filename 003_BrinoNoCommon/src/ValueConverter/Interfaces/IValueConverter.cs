/*
 * Contract that converts a value and, by default, appends a unit symbol.
 */
namespace BrinoNo.Common.ValueConverter.Interfaces
{
    public interface IValueConverter<To,Tin>
    {
        To Convert(Tin val,bool appendUnitSymbol=true);
    }
}
