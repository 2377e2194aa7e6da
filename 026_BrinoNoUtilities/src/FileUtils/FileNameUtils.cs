using System.IO;
using System.Linq;

namespace BrinoNo.Utilities.FileUtils
{
    public static class FileNameUtils
    {
        /// <summary>
        /// The name with every character a file name cannot hold replaced by "_".
        /// </summary>
        public static string FixFileNameValid(string fileName)
        {
            char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            return new string((fileName ?? string.Empty).Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}
