using System.IO;
using BrinoNo.CommonControls.DTO;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ConfigurationRepositoryPathUtils
    {
        public const string NewStyleFileName = "PathConfigurationNew.xml";

        /// <summary>
        /// The folder chosen in the folder's configuration location file; the file is made first,
        /// offering the default as the chosen local folder and an empty network folder, when the
        /// folder has none. The default when nothing is chosen.
        /// </summary>
        public static string CreateNewStyleConfigurationFileLocationXmlIfNotExists(string folder, string defaultPath)
        {
            var repository = ConfigPaths.ConstructRepository(Path.Combine(folder, NewStyleFileName));
            if (!File.Exists(repository.FullPath))
            {
                var paths = new ConfigPaths();
                paths.Configs.Add(new ConfigPath { PathText = defaultPath, IsSelected = true, Type = PathType.Local });
                paths.Configs.Add(new ConfigPath { PathText = string.Empty, IsSelected = false, Type = PathType.Network });
                repository.Save(paths);
            }
            try
            {
                return repository.Load().GetSelectedPath() ?? defaultPath;
            }
            catch
            {
                return defaultPath;
            }
        }

        /// <summary>
        /// The application data folder of the running tool.
        /// </summary>
        public static string GetPathToCommonToolFolder()
        {
            return ApplicationData.GetApplicationDataAndToolFolder();
        }
    }
}
