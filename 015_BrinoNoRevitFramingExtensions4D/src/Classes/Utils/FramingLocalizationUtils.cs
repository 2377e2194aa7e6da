/*
 * Forwards localized string lookups by key, with or without a default, unchanged to
 * Ac.Mui.Localization.GetString.
 */
namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class FramingLocalizationUtils
    {
        public static string GetString(string key)
        {
            return Ac.Mui.Localization.GetString(key);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Ac.Mui.Localization.GetString(key, defaultValue);
        }
    }
}
