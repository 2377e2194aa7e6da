using Autodesk.Revit.DB;

namespace BrinoNo.Revit.UnitUtilities
{
    /// <summary>
    /// Values read from the API (feet, square and cubic feet) converted to a fixed unit or to the
    /// document's display units (metres for metric documents, feet for imperial ones).
    /// </summary>
    public static class UnitsFromApiConversionExtensionMethods
    {
        private const double MetersPerFoot = 0.3048;

        public static double DUT_MILLIMETERS_FromApi(this double value)
        {
            return MyUnit.ConvertFromInternalUnitsToMillimeters(value);
        }

        /// <summary>
        /// An angle in radians to degrees.
        /// </summary>
        public static double DUT_DEGREES_AND_MINUTES_FromApi(this double value)
        {
            return value * 180.0 / System.Math.PI;
        }

        public static double Document_Length_DUT_FromApi(this double value, Document doc)
        {
            return IsMetric(doc) ? value * MetersPerFoot : value;
        }

        /// <summary>
        /// Rounded to the given number of decimals; a negative number keeps full precision.
        /// </summary>
        public static double Document_Length_DUT_FromApi(this double value, Document doc, int decimals)
        {
            double length = Document_Length_DUT_FromApi(value, doc);
            return decimals < 0 ? length : System.Math.Round(length, decimals);
        }

        /// <summary>
        /// Rounded to the given number of decimals; a negative number keeps full precision.
        /// </summary>
        public static double Document_Area_DUT_FromApi(this double value, Document doc, int decimals)
        {
            double area = IsMetric(doc) ? value * MetersPerFoot * MetersPerFoot : value;
            return decimals < 0 ? area : System.Math.Round(area, decimals);
        }

        public static double Document_Volume_DUT_FromApi(this double value, Document doc)
        {
            return IsMetric(doc) ? value * MetersPerFoot * MetersPerFoot * MetersPerFoot : value;
        }

        internal static bool IsMetric(Document doc)
        {
            return doc == null || doc.DisplayUnitSystem == DisplayUnit.METRIC;
        }
    }
}
