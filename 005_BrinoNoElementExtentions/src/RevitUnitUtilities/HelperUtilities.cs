using Autodesk.Revit.DB;

namespace BrinoNo.Revit.UnitUtilities
{
    public static class HelperUtilities
    {
        public static class UnitTypeEnumerator
        {
            /// <summary>
            /// The length spec for a length unit, else the unit itself; units and specs share the
            /// ForgeTypeId, so MyUnit can tell either.
            /// </summary>
            public static ForgeTypeId GetUnitType(ForgeTypeId displayUnitType)
            {
                return displayUnitType != null && (displayUnitType == UnitTypeId.Millimeters || displayUnitType == UnitTypeId.Feet)
                    ? SpecTypeId.Length : displayUnitType;
            }
        }
    }
}
