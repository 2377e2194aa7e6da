/*
 * Wraps Localization.GetString so callers get text by key: GetText also passes a default value,
 * and GetMessageText passes the key alone.
 */
using Ac.Mui;

namespace BrinoNo.Revit.Extentions.Utilities
{
    public static class TranslationUtilities
    {
        public static string GetText(string key, string defaultValue)
        {
            return Localization.GetString(key, defaultValue);
        }

        public static string GetMessageText(string key)
        {
            return Localization.GetString(key);
        }
    }
}
