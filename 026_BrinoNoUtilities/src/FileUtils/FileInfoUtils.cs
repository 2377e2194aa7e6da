using System.Globalization;
using System.IO;

namespace BrinoNo.Utilities.FileUtils
{
    public static class FileInfoUtils
    {
        /// <summary>
        /// The file's last write time in the given format, or an empty string when the file is
        /// missing.
        /// </summary>
        public static string GetFileLastWriteTime(string path, string format)
        {
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                return string.Empty;
            }
            return File.GetLastWriteTime(path).ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
