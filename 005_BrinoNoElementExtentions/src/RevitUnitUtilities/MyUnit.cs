using System;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.UnitUtilities
{
    /// <summary>
    /// Conversions between Revit's internal units (feet, square and cubic feet) and millimetres,
    /// and the display unit of measurable parameters (metric display units).
    /// </summary>
    public static partial class MyUnit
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
    }
}
