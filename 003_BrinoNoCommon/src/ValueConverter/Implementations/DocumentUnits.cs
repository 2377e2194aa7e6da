using System;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.ValueConverter.Implementations
{
    /// <summary>
    /// The display unit a document uses for a spec, and the factor between it and Revit's
    /// internal units (feet, square and cubic feet, radians).
    /// </summary>
    internal static class DocumentUnits
    {
        public static ForgeTypeId DisplayUnit(Document doc, ForgeTypeId spec)
        {
            Units units = doc?.GetUnits() ?? new Units(UnitSystem.Metric);
            return units.GetFormatOptions(spec).GetUnitTypeId();
        }

        public static double Factor(Document doc, ForgeTypeId spec)
        {
            ForgeTypeId unit = DisplayUnit(doc, spec);
            if (unit == UnitTypeId.Millimeters) return 304.8;
            if (unit == UnitTypeId.SquareMeters) return 0.09290304;
            if (unit == UnitTypeId.CubicMeters) return 0.028316846592;
            if (unit == UnitTypeId.Degrees) return 180.0 / Math.PI;
            return 1.0;
        }

        public static string Symbol(Document doc, ForgeTypeId spec)
        {
            ForgeTypeId unit = DisplayUnit(doc, spec);
            if (unit == UnitTypeId.Millimeters) return " mm";
            if (unit == UnitTypeId.SquareMeters) return " m²";
            if (unit == UnitTypeId.CubicMeters) return " m³";
            if (unit == UnitTypeId.Degrees) return "°";
            if (unit == UnitTypeId.Feet || unit == UnitTypeId.FeetFractionalInches) return "'";
            return string.Empty;
        }

        public static double ToApi(Document doc, ForgeTypeId spec, double value) => value / Factor(doc, spec);

        public static double FromApi(Document doc, ForgeTypeId spec, double value) => value * Factor(doc, spec);

        public static bool TryParse(Document doc, ForgeTypeId spec, string text, out double value)
        {
            value = 0;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            string trimmed = text.Trim();
            string symbol = Symbol(doc, spec).Trim();
            if (symbol.Length > 0 && trimmed.EndsWith(symbol, StringComparison.OrdinalIgnoreCase))
                trimmed = trimmed.Substring(0, trimmed.Length - symbol.Length).Trim();
            return double.TryParse(trimmed, out value);
        }
    }
}
