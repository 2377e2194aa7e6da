using System;
using System.Globalization;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils.ColorUtilities
{
    public static class RevitColorUtils
    {
        /// <summary>
        /// A Revit colour from hexadecimal text: "RRGGBB" or "AARRGGBB" (the alpha is dropped), with
        /// or without a leading '#'. Null for anything else.
        /// </summary>
        public static Color GenerateRevitColor(string hex)
        {
            if (string.IsNullOrWhiteSpace(hex))
            {
                return null;
            }
            string value = hex.Trim().TrimStart('#');
            if (value.Length == 8)
            {
                value = value.Substring(2);
            }
            if (value.Length != 6 || !int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int rgb))
            {
                return null;
            }
            return new Color((byte)((rgb >> 16) & 0xFF), (byte)((rgb >> 8) & 0xFF), (byte)(rgb & 0xFF));
        }
    }
}
