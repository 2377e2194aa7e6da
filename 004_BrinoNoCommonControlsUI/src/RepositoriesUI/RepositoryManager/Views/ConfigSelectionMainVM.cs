using System.Collections.Generic;
using System.Windows;

namespace BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    /// <summary>
    /// Fills the selection window's list with the configurations and keeps the chosen one; OK
    /// closes the window with a true result.
    /// </summary>
    public class ConfigSelectionMainVM<T>
    {
        private readonly ConfigSelectionMainView _view;
        private List<T> _availableConfigurations = new List<T>();
        private T _currentConfig;

        public ConfigSelectionMainVM(ConfigSelectionMainView view)
        {
            _view = view;
            _view.cbConfigs.DisplayMemberPath = "Item";
            _view.cbConfigs.SelectionChanged += (sender, args) => _currentConfig = (T)_view.cbConfigs.SelectedItem;
            _view.buttonOk.Click += (sender, args) => _view.DialogResult = true;
        }

        public List<T> AvailableConfigurations
        {
            get => _availableConfigurations;
            set
            {
                _availableConfigurations = value ?? new List<T>();
                _view.cbConfigs.ItemsSource = _availableConfigurations;
                _view.cbConfigs.SelectedItem = _currentConfig;
            }
        }

        public T CurrentConfig
        {
            get => _currentConfig;
            set
            {
                _currentConfig = value;
                _view.cbConfigs.SelectedItem = value;
            }
        }
    }
}
