namespace BrinoNo.Revit.Extentions.Utilities
{
    public static class DataSetUtilities
    {
        /// <summary>
        /// Makes a value safe inside a quoted DataView RowFilter literal: single quotes are doubled.
        /// </summary>
        public static string SqlEncode(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return value.Replace("'", "''");
        }
    }
}
