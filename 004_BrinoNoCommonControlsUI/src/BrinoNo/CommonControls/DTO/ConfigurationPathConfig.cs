using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryPath.ModelView;
using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.Utilities.SerializationUtils;

namespace BrinoNo.CommonControls.DTO
{
    /// <summary>
    /// Where a tool keeps its configuration files: a local and a network folder, one of them
    /// chosen, saved in an XML file of the tool's application data folder.
    /// </summary>
    public class ConfigurationPathConfig
    {
        public const string FileName = "ConfigurationPathConfig.xml";

        public List<ConfigPath> Paths { get; set; } = new List<ConfigPath>();

        /// <summary>
        /// The rows the path dialog edits.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<PathViewModel> PathViewModels { get; private set; }

        public static string FilePath => Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), FileName);

        /// <summary>
        /// The saved settings. Without them, or with an empty file or forceRewriteXml, they start
        /// anew with the local folder chosen; save writes these back.
        /// </summary>
        public static ConfigurationPathConfig GetSettings(bool save, string localPath, bool forceRewriteXml)
        {
            var settings = forceRewriteXml ? null : Serializer.DeserializeXml(typeof(ConfigurationPathConfig), FilePath, true) as ConfigurationPathConfig;
            if (settings == null || settings.Paths.Count == 0)
            {
                settings = new ConfigurationPathConfig();
                settings.Paths.Add(new ConfigPath { PathText = localPath, IsSelected = true, Type = PathType.Local });
                settings.Paths.Add(new ConfigPath { PathText = string.Empty, IsSelected = false, Type = PathType.Network });
                if (save) settings.Save();
            }
            settings.PathViewModels = new ObservableCollection<PathViewModel>(settings.Paths.Select(p => new PathViewModel(p)));
            return settings;
        }

        /// <summary>
        /// The chosen folder; null when none is chosen or its text is empty.
        /// </summary>
        public string GetPath()
        {
            string path = Paths.FirstOrDefault(p => p.IsSelected)?.PathText;
            return string.IsNullOrWhiteSpace(path) ? null : path;
        }

        /// <summary>
        /// Takes over what the dialog rows hold and writes the file.
        /// </summary>
        public void Save()
        {
            if (PathViewModels != null)
                Paths = PathViewModels.Select(vm => new ConfigPath { PathText = vm.PathText, IsSelected = vm.IsSelected, Type = vm.Type, Uid = vm.Uid }).ToList();
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            Serializer.SerializeXml(this, FilePath);
        }
    }
}
