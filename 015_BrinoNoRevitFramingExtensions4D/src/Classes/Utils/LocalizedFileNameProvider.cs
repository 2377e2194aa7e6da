using System;
using System.IO;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The name of a picture drawn with text for the language in use: the English picture keeps
    /// its name, another language's has the language code before the extension
    /// ("Tab_2D_X.png" is "Tab_2D_X_DE.png" in German).
    /// </summary>
    public static class LocalizedFileNameProvider
    {
        public static string GetLocalizedFileName(string fileName)
        {
            string language = Ac.Mui.Localization.Language;
            if (string.IsNullOrEmpty(language) || language.StartsWith("en", StringComparison.OrdinalIgnoreCase))
            {
                return fileName;
            }
            return Path.GetFileNameWithoutExtension(fileName) + "_" + language.Substring(0, Math.Min(2, language.Length)).ToUpperInvariant() + Path.GetExtension(fileName);
        }
    }
}
