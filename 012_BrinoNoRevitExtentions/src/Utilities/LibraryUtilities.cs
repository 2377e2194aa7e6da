using System;
using System.IO;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Where the content library of an installed component lies: one folder per unit system.
    /// </summary>
    public static class LibraryUtilities
    {
        /// <summary>
        /// The installed library folder, or the common application data folder of the maker when
        /// the installation names none.
        /// </summary>
        public static string GetInstalledLibraryLocation(string installedLocation)
        {
            if (!string.IsNullOrWhiteSpace(installedLocation))
                return installedLocation;
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BrinoNo", "Library");
        }

        /// <summary>
        /// The Metric or Imperial folder of the library, ending with a separator so file names can
        /// be appended; create makes it when missing.
        /// </summary>
        public static string GetLibraryLocation(DisplayUnit displayUnit, string libraryLocation, bool create = false)
        {
            string folder = Path.Combine(libraryLocation ?? string.Empty, displayUnit == DisplayUnit.IMPERIAL ? "Imperial" : "Metric");
            if (create && !Directory.Exists(folder))
            {
                try { Directory.CreateDirectory(folder); }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            return folder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? folder : folder + Path.DirectorySeparatorChar;
        }
    }
}
