/*
 * Sets the SmartAssemblies culture from the localization language and turns escaped newline text
 * into real line breaks.
 */
using System;



namespace BrinoNo.Revit.FramingExtensions4D.Resources.ML
{
    public class SmartAssembliesML
    {
        public static void Init()
        {
            SmartAssemblies.Culture = new System.Globalization.CultureInfo(Ac.Mui.Localization.Language);
        }

        public static string GetString(string defaultValue)
        {
            // Replaces only the two-character backslash-n sequence with the platform newline.
            string text = defaultValue.Replace("\\n", System.Environment.NewLine);

            return text;
        }
    }
}
