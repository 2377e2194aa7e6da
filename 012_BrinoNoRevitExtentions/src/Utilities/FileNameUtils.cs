using System.IO;

namespace BrinoNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Whether a name can be used as a file name: no character a file name may not hold, and no
    /// dot or space at its end; a blank name only where allowed.
    /// </summary>
    public static class FileNameUtils
    {
        public static bool IsFileNameValid(string fileName, bool allowEmpty)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return allowEmpty;
            }
            return fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && !fileName.EndsWith(".") && !fileName.EndsWith(" ");
        }
    }
}
