using Autodesk.Revit.DB;

namespace BrinoNo.Revit.UnitUtilities.Extensions
{
    /// <summary>
    /// Conversions of lengths between Revit's internal feet and the units a document or a
    /// parameter shows.
    /// </summary>
    public static class UnitExtensions
    {
        /// <summary>
        /// Feet to the document's display length unit: millimetres in a metric project, feet in an
        /// imperial one.
        /// </summary>
        public static double Document_Length_DUT_FromApi(this double value, Document document)
        {
            if (document != null && document.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                return value;
            return MyUnit.ConvertFromInternalUnitsToMillimeters(value);
        }
    }
}
