using Autodesk.Revit.DB;

namespace BrinoNo.Revit.UnitUtilities
{
    public static partial class MyUnit
    {
        /// <summary>
        /// True for specs whose values are shown in a display unit, so that typed values are read
        /// and written in project units.
        /// </summary>
        public static bool IsValidUnitType(ForgeTypeId specTypeId) => HasDisplayUnitType(specTypeId);
    }
}
