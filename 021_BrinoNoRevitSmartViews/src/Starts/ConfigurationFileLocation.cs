using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.UI;
using BrinoNo.CommonControls;
using BrinoNo.CommonControls.DTO;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryPath.ModelView;

namespace BrinoNo.Revit.SmartViews.Starts
{
    /// <summary>
    /// The folders a configuration location file offers, as the path window edits them: saving
    /// puts the edited rows back into the file's list and writes the file.
    /// </summary>
    public class ConfigurationFileLocation
    {
        private readonly List<ConfigPath> _paths;
        private readonly Action _writeFile;

        public ConfigurationFileLocation(List<ConfigPath> paths, Action writeFile)
        {
            _paths = paths;
            _writeFile = writeFile;
            PathViewModels = new ObservableCollection<PathViewModel>(paths.Select(x => new PathViewModel(x)));
        }

        public ObservableCollection<PathViewModel> PathViewModels { get; }

        /// <summary>
        /// A local folder, chosen, and an empty network folder.
        /// </summary>
        public static List<ConfigPath> GetDefaultPaths(string localPath)
        {
            return new List<ConfigPath>
            {
                new ConfigPath { PathText = localPath, IsSelected = true, Type = PathType.Local },
                new ConfigPath { PathText = string.Empty, IsSelected = false, Type = PathType.Network }
            };
        }

        public void Save()
        {
            _paths.Clear();
            _paths.AddRange(PathViewModels.Select(x => new ConfigPath { PathText = x.PathText, IsSelected = x.IsSelected, Type = x.Type, Uid = x.Uid }));
            _writeFile();
        }

        public Result ShowDialog(string title)
        {
            var dialog = new ConfigurePaths(AppDomainUtils.ConfigAppDomain.GetHelpUrl("")) { Title = title, DataContext = this };
            if (dialog.ShowDialog() != true)
            {
                return Result.Cancelled;
            }
            Save();
            return Result.Succeeded;
        }
    }
}
