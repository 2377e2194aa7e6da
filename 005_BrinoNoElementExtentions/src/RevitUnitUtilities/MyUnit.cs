using System.Globalization;
using System;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.UnitUtilities
{
    /// <summary>
    /// Conversions between Revit's internal units (feet, square and cubic feet) and millimetres,
    /// and the display unit of measurable parameters (metric display units).
    /// </summary>
    public static class MyUnit
    {
        private const double MillimetersPerFoot = 304.8;

        public static double ConvertFromInternalUnitsToMillimeters(double value) => value * MillimetersPerFoot;

        public static double ConvertFromInternalUnitsToSQUAREMILLIMETERS(double value) => value * MillimetersPerFoot * MillimetersPerFoot;

        public static double ConvertFromInternalUnitsToCUBICMILLIMETERS(double value) => value * MillimetersPerFoot * MillimetersPerFoot * MillimetersPerFoot;

        public static double MillimetersToFeet(double millimeters) => millimeters / MillimetersPerFoot;

        /// <summary>
        /// True for measurable specs (lengths, areas, volumes, angles, HVAC values ...); text,
        /// Yes/No, integers and references have no display unit.
        /// </summary>
        public static bool HasDisplayUnitType(ForgeTypeId specTypeId)
        {
            if (specTypeId == null || specTypeId.Empty()) return false;
            return specTypeId.TypeId.StartsWith("autodesk.spec.aec", StringComparison.Ordinal);
        }

        public static bool HasDisplayUnitType(Parameter parameter)
        {
            if (parameter == null || parameter.StorageType != StorageType.Double) return false;
            return HasDisplayUnitType(parameter.Definition?.GetDataType());
        }

        public static ForgeTypeId GetDisplayUnitTypeId(Parameter parameter)
        {
            if (!HasDisplayUnitType(parameter)) return new ForgeTypeId();
            ForgeTypeId spec = parameter.Definition.GetDataType();
            if (spec == SpecTypeId.Length) return UnitTypeId.Millimeters;
            if (spec == SpecTypeId.Area) return UnitTypeId.SquareMeters;
            if (spec == SpecTypeId.Volume) return UnitTypeId.CubicMeters;
            if (spec == SpecTypeId.Angle) return UnitTypeId.Degrees;
            return UnitTypeId.General;
        }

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

        public static string ConvertLengthFromApiToVisibleStringValue(double value, Document document) =>
            ConvertLengthFromApiToVisibleStringValue(value, document, true);

        /// <summary>
        /// A length in feet as the document shows lengths: millimetres in a metric project, feet
        /// and inches in an imperial one; withUnit appends the unit symbol.
        /// </summary>
        public static string ConvertLengthFromApiToVisibleStringValue(double value, Document document, bool withUnit)
        {
            if (document == null || document.DisplayUnitSystem == DisplayUnit.METRIC)
            {
                string mm = Math.Round(ConvertFromInternalUnitsToMillimeters(value), 1).ToString("0.#", CultureInfo.InvariantCulture);
                return withUnit ? mm + " mm" : mm;
            }
            double inchesTotal = Math.Round(value * 12d * 16d) / 16d;
            int feet = (int)Math.Floor(Math.Abs(inchesTotal) / 12d) * Math.Sign(inchesTotal);
            double inches = Math.Abs(inchesTotal - feet * 12d);
            return string.Format(CultureInfo.InvariantCulture, "{0}' - {1}\"", feet, inches.ToString("0.####", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// True for specs whose values are shown in a display unit, so that typed values are read
        /// and written in project units.
        /// </summary>
        public static bool IsValidUnitType(ForgeTypeId specTypeId) => HasDisplayUnitType(specTypeId);
    }
}
