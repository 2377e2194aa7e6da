using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrinoNo.Utilities
{
    public static class StringUtils
    {
        /// <summary>
        /// The characters CheckForValidName rejects; this is a different set from the one
        /// PrepareFileName replaces.
        /// </summary>
        private static readonly char[] _invalidNameChars = { '\\', ':', '{', '}', '[', ']', '|', ';', '<', '>', '?', '`', '~' };

        public static string PrepareFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return fileName;
            // Path.GetInvalidFileNameChars depends on the platform, so the Windows set is added as
            // well; duplicates do no harm. Each matching character becomes '_'.
            char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            return new string(fileName.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// True when the text reads as a number in the invariant or the current culture.
        /// </summary>
        public static bool IsNumeric(this string value) =>
            !string.IsNullOrWhiteSpace(value)
            && (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _)
                || double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out _));

        public static bool CompareByLeft(this string value, string left)
        {
            if (value == null || left == null)
                return false;
            return value.StartsWith(left, System.StringComparison.Ordinal);
        }

        public static bool CheckForValidName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && name.IndexOfAny(_invalidNameChars) < 0;
        }

        public static string GetNameWithNumber(string name, IList<string> existingNames)
        {
            // The name is returned unchanged when there is no list or no clash. Otherwise the
            // first free suffix is used: with "Level" and "Level (1)" taken, the result is "Level
            // (2)".
            if (existingNames == null || !existingNames.Contains(name))
                return name;
            int i = 1;
            while (existingNames.Contains($"{name} ({i})"))
                i++;
            return $"{name} ({i})";
        }
    }
}
