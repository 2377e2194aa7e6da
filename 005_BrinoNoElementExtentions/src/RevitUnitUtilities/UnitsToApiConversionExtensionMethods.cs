using Autodesk.Revit.DB;

namespace BrinoNo.Revit.UnitUtilities
{
    public static class UnitsToApiConversionExtensionMethods
    {
        private const double MetersPerFoot = 0.3048;

        public static double DUT_MILLIMETERS_ToApi(this double value)
        {
            return MyUnit.MillimetersToFeet(value);
        }

        /// <summary>
        /// A length in the document's display units back to the API's feet.
        /// </summary>
        public static double Document_Length_DUT_ToApi(this double value, Document doc)
        {
            return UnitsFromApiConversionExtensionMethods.IsMetric(doc) ? value / MetersPerFoot : value;
        }

        /// <summary>
        /// A value typed in the parameter's display unit back to internal units; values of
        /// non-length parameters are returned as they are.
        /// </summary>
        public static double Parameter_DUT_ToApi(this double value, Parameter parameter)
        {
            ForgeTypeId spec = parameter?.Definition?.GetDataType();
            if (spec == null || spec.TypeId != SpecTypeId.Length.TypeId)
                return value;
            if (parameter.Element?.Document?.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                return value;
            return MyUnit.MillimetersToFeet(value);
        }
    }
}
