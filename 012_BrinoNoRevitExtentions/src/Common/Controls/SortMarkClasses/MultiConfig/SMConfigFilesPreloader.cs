using System.IO;
using Autodesk.Revit.DB;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// Seeds the user's configuration folder: the configurations shipped for a category (one
    /// folder per BuiltInCategory under the source folder) are copied into the same sub folder of
    /// the destination, without overwriting files the user already has.
    /// </summary>
    public class SMConfigFilesPreloader
    {
        public const string ConfigurationsFolderName = "SortMarkConfigurations";

        public SMConfigFilesPreloader(string sourceDirectory, string applicationDataFolder)
        {
            SourceDirectory = sourceDirectory;
            DestinationDirectory = string.IsNullOrWhiteSpace(applicationDataFolder) ? null : Path.Combine(applicationDataFolder, ConfigurationsFolderName);
        }

        public string SourceDirectory { get; set; }

        public string DestinationDirectory { get; set; }

        /// <summary>
        /// Makes sure the category folder exists in the destination and, when copyFiles is set,
        /// copies the shipped configuration files it lacks.
        /// </summary>
        public void LoadNeededFilesToDestination(BuiltInCategory category, bool copyFiles = true)
        {
            if (string.IsNullOrWhiteSpace(DestinationDirectory))
                return;
            string destination = Path.Combine(DestinationDirectory, category.ToString());
            if (!InputOutputUtilities.DirectoryExists(destination))
                InputOutputUtilities.CreateDirectory(destination);
            if (!copyFiles || string.IsNullOrWhiteSpace(SourceDirectory))
                return;
            string source = Path.Combine(SourceDirectory, category.ToString());
            if (!InputOutputUtilities.DirectoryExists(source))
                return;
            foreach (string file in Directory.GetFiles(source, "*.xml"))
            {
                string target = Path.Combine(destination, Path.GetFileName(file));
                if (!InputOutputUtilities.FileExists(target))
                    File.Copy(file, target);
            }
        }
    }
}
