using Autodesk.Revit.DB;
using BrinoNo.Common.ValueConverter.Interfaces;

namespace BrinoNo.Common.ValueConverter.Implementations
{
    /// <summary>
    /// An internal value to text in the document's display unit of a spec, optionally with the
    /// unit symbol; values that are not numbers are handed back unchanged.
    /// </summary>
    public class FromApiValueConverter : IValueConverter<object, object>
    {
        private readonly Document _doc;
        private readonly ForgeTypeId _unitType;

        public FromApiValueConverter(Document doc, ForgeTypeId unitType)
        {
            _doc = doc;
            _unitType = unitType;
        }

        public object Convert(object val, bool appendUnitSymbol = true)
        {
            double value;
            if (val is double d)
                value = d;
            else if (!double.TryParse(val?.ToString(), out value))
                return val;
            string text = DocumentUnits.FromApi(_doc, _unitType, value).ToString();
            return appendUnitSymbol ? text + DocumentUnits.Symbol(_doc, _unitType) : text;
        }
    }
}
