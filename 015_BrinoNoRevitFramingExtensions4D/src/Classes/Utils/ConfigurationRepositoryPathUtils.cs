using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Media;
using BrinoNo.CommonControls;
using BrinoNo.CommonControls.DTO;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryPath.ModelView;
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

        /// <summary>
        /// Lets the user choose the folder the tools keep their configurations in, in the path
        /// configuration file of the user settings folder; OK writes the choice. Without the file
        /// the tool's folder is offered, and the file is written at once when asked to create it.
        /// </summary>
        public static bool ConfigurePath(string title, string groupboxHeader, ImageSource icon, bool createIfNotExists)
        {
            var file = Path.Combine(ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsDOC2.SpecialFolderForUserSpecificFiles", ""), FramingConfigurationPathConfigUtils.PathConfigurationFileName);
            var config = ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationPathConfig), file) as ConfigurationPathConfig;
            if (config == null)
            {
                config = new ConfigurationPathConfig();
                config.Paths.Add(new ConfigPath { PathText = FramingConfigurationPathConfigUtils.GetPathSettings(), IsSelected = true, Type = PathType.Local });
                config.Paths.Add(new ConfigPath { PathText = string.Empty, IsSelected = false, Type = PathType.Network });
                if (createIfNotExists) ApplicationData.SerializeXmlWithPath(config, file);
            }
            var rows = new ObservableCollection<PathViewModel>(config.Paths.Select(x => new PathViewModel(x)));
            var dialog = new ConfigurePaths(ConfigAppDomain.GetHelpUrl("")) { Title = title, Icon = icon, DataContext = new { PathViewModels = rows } };
            dialog.groupBox1.Header = groupboxHeader;
            if (dialog.ShowDialog() != true) return false;
            config.Paths = rows.Select(x => new ConfigPath { PathText = x.PathText, IsSelected = x.IsSelected, Type = x.Type, Uid = x.Uid }).ToList();
            ApplicationData.SerializeXmlWithPath(config, file);
            return true;
        }
    }
}
