using System;
using System.Globalization;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.UnitUtilities
{
    public static partial class MyUnit
    {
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
    }
}
