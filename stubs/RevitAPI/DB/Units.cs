// Stand-in for Revit's Autodesk.Revit.DB.Units: the display units of a document, by spec; metric documents show millimetres, imperial ones feet and fractional inches.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Units
    {
        private readonly Dictionary<string, FormatOptions> _options = new Dictionary<string, FormatOptions>();

        public Units(UnitSystem unitSystem)
        {
            UnitSystem = unitSystem;
        }

        internal UnitSystem UnitSystem { get; }

        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId)
        {
            string key = specTypeId?.TypeId ?? string.Empty;
            if (!_options.TryGetValue(key, out FormatOptions options))
            {
                bool length = key == SpecTypeId.Length.TypeId;
                ForgeTypeId unit = !length ? UnitTypeId.General
                    : UnitSystem == UnitSystem.Metric ? UnitTypeId.Millimeters : UnitTypeId.FeetFractionalInches;
                _options[key] = options = new FormatOptions(unit);
            }
            return options;
        }
    }
}
