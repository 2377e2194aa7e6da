using System;
using System.Globalization;

namespace BrinoNo.ElementUtils
{
    public static class ConversionUtils
    {
        /// <summary>
        /// A parameter or table value read as an integer (invariant culture); 0 when it is none.
        /// </summary>
        public static int ItoI(this object value)
        {
            return int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : 0;
        }
    }
}
