/*
 * Wraps one configured path as a bindable item. Its values come from a ConfigPath or from explicit
 * arguments, a browse command lets BrowseForFolder replace PathText, and IDataErrorInfo flags a
 * non-empty PathText that names no existing directory.
 */
using BrinoNo.CommonControls.DTO;
using BrinoNo.Revit.WPFStyles.Base;

using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;

namespace BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryPath.ModelView
{
    public class PathViewModel : ViewModelBase, IDataErrorInfo
    {
        private PathType _type;
        private Guid _uid;
        private bool _isSelected;
        private string _pathText;

        private ICommand _browseCommand;
        public PathType Type { get => _type; set => SetProperty(ref _type, value); }
        public Guid Uid { get => _uid; set => SetProperty(ref _uid, value); }
        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
        public string PathText { get => _pathText; set => SetProperty(ref _pathText, value); }
        /// <summary>
        /// Created on first read and then cached, so every binding gets the same instance; the
        /// setter can replace it.
        /// </summary>
        public ICommand BrowseCommand { get => _browseCommand ?? (_browseCommand = new RelayCommandWithRS(ExecuteBrowseProjectCommand, CanExecuteBrowseProjectCommand)); set => _browseCommand = value; }


        /// <summary>
        /// Both constructors write the backing fields directly instead of going through the
        /// property setters.
        /// </summary>
        public PathViewModel(ConfigPath path)
        {
            _pathText = path.PathText;
            _isSelected = path.IsSelected;
            _type = path.Type;
            _uid = path.Uid;
        }

        public PathViewModel(PathType type, Guid uid, bool isSelected, string pathText)
        {
            _type = type;
            _uid = uid;
            _isSelected = isSelected;
            _pathText = pathText;
        }
        private bool CanExecuteBrowseProjectCommand(object obj)
        {
            return true;
        }
        private void ExecuteBrowseProjectCommand(object obj)
        {
            BrowseForFolder browse = new BrowseForFolder();
            // The current text is passed to Browse, and its return value is assigned through the
            // property setter.
            PathText = browse.Browse(PathText);
        }

        /// <summary>
        /// Returns null, so the only validation is per property.
        /// </summary>
        public string Error => default;
        public string this[string propertyName]
        {
            get
            {
                // An empty string means no error, and every property except PathText always gets
                // it.
                string result = "";
                if (propertyName == "PathText")
                {
                    // A null or empty path is not flagged, so a blank field shows no error.
                    if (string.IsNullOrEmpty(PathText))
                    {
                        result = "";
                    }
                    else if (!Directory.Exists(PathText))
                    {
                        // For example, a path to a file also fails Directory.Exists and gets this
                        // localized message.
                        result = Ac.Mui.Localization.GetString("labelSelectedDirectoryDoesNotExist");
                    }
                }

                return result;
            }
        }


    }
}
