using System.Globalization;
using System.Threading;

namespace BrinoNo.Utilities
{
    public static class RegionUtils
    {
        /// <summary>
        /// The two-letter language code of the current UI culture, e.g. "en" or "de"; "en" for the
        /// invariant culture.
        /// </summary>
        public static string GetCurrentCultureInfoTwoLettersForLanguageSet()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            string code = culture?.TwoLetterISOLanguageName;
            return string.IsNullOrEmpty(code) || code == "iv" ? "en" : code;
        }
    }
}
