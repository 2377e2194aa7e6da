using System;
using System.Globalization;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.UnitUtilities
{
    public static partial class MyUnit
    {
        /// <summary>
        /// A length in feet in the unit of the format options (millimetres, feet or inches; the
        /// units' length format when none is given), rounded to its accuracy; withUnit appends the
        /// unit symbol.
        /// </summary>
        public static string ConvertLengthFromApiToVisibleStringValue(double value, Document document, Units units, bool withUnit, FormatOptions formatOptions)
        {
            FormatOptions options = formatOptions ?? units?.GetFormatOptions(SpecTypeId.Length);
            if (options == null)
            {
                return ConvertLengthFromApiToVisibleStringValue(value, document, withUnit);
            }
            ForgeTypeId unit = options.GetUnitTypeId();
            double converted;
            string symbol;
            if (unit == UnitTypeId.Millimeters)
            {
                converted = value * MillimetersPerFoot;
                symbol = " mm";
            }
            else if (unit == UnitTypeId.Feet)
            {
                converted = value;
                symbol = "'";
            }
            else if (unit == UnitTypeId.FractionalInches)
            {
                converted = value * 12d;
                symbol = "\"";
            }
            else
            {
                return ConvertLengthFromApiToVisibleStringValue(value, document, withUnit);
            }
            double accuracy = options.Accuracy > 0 ? options.Accuracy : 1d;
            double rounded = Math.Round(converted / accuracy) * accuracy;
            int decimals = Math.Max(0, (int)Math.Ceiling(-Math.Log10(accuracy) - 1e-9));
            string text = rounded.ToString("F" + decimals, CultureInfo.InvariantCulture);
            return withUnit ? text + symbol : text;
        }
    }
}
