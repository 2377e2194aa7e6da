using Autodesk.Revit.DB;
using BrinoNo.Common.ValueConverter.Interfaces;

namespace BrinoNo.Common.ValueConverter.Implementations
{
    /// <summary>
    /// Text typed in the document's display unit of a spec to the internal value (a double);
    /// text that does not read as a number is handed back unchanged.
    /// </summary>
    public class ToApiValueConverter : IValueConverter<object, object>
    {
        private readonly Document _doc;
        private readonly ForgeTypeId _unitType;

        public ToApiValueConverter(Document doc, ForgeTypeId unitType)
        {
            _doc = doc;
            _unitType = unitType;
        }

        public object Convert(object val, bool appendUnitSymbol = true)
        {
            if (val is double d)
                return DocumentUnits.ToApi(_doc, _unitType, d);
            if (DocumentUnits.TryParse(_doc, _unitType, val?.ToString(), out double value))
                return DocumentUnits.ToApi(_doc, _unitType, value);
            return val;
        }
    }
}
