using Autodesk.Revit.DB;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Repository.Configuration;
using BrinoNo.Repository.Repositories.Implementations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace BrinoNo.CommonControls.UI.TreeConfiguration.Configuration
{
    /// <summary>
    /// Joins a tree window to a repository of configurations: the window lists them, shows the
    /// view model of the chosen one and makes new ones.
    /// </summary>
    public class GenericConfigManager<TConfig, TVM> : ITreeConfigManager<TVM>
        where TConfig : class, IXmlConfiguration, IXmlConfigurationWithPersistance<TConfig>, new()
        where TVM : TreeWindowVM
    {
        protected GenericRepository<TConfig> _repository;
        protected Func<TConfig, TVM> _createViewModel;
        protected TreeConfigMainWindow _form;
        protected Document _doc;
        protected string _defaultConfigName;
        private TConfig _currentConfig;
        private TVM _currentConfigVM;

        public GenericConfigManager()
        {
        }

        public GenericConfigManager(GenericRepository<TConfig> repository, Func<TConfig, TVM> createViewModel, TreeConfigMainWindow form,
            Document doc, string activateConfiguration = "")
        {
            Initalize(repository, createViewModel, form, doc, activateConfiguration);
        }

        /// <summary>
        /// Names a new configuration may not take: those of the repository.
        /// </summary>
        public List<string> ReservedNames { get; } = new List<string>();

        /// <summary>
        /// The configuration to activate, else the one chosen last, is shown first.
        /// </summary>
        public void Initalize(GenericRepository<TConfig> repository, Func<TConfig, TVM> createViewModel, TreeConfigMainWindow form,
            Document doc, string activateConfiguration)
        {
            _repository = repository;
            _createViewModel = createViewModel;
            _form = form;
            _doc = doc;
            _defaultConfigName = string.IsNullOrEmpty(activateConfiguration) ? repository.DefaultConfigInfo?.ConfigurationName : activateConfiguration;
            _form.TreeConfigCreateNewMenuItem.Click += btCreateNew_Click;
            _form.listBox.SelectionChanged += (sender, args) =>
            {
                if (_form.listBox.SelectedItem is TConfig chosen && chosen != _currentConfig)
                {
                    _defaultConfigName = chosen.ConfigurationName;
                    ReloadUI(true);
                }
            };
            ReloadUI(false);
        }

        public IEnumerable<TConfig> GetConfigsFromrepository()
        {
            return _repository.Configurations.Select(x => x.Item);
        }

        public TConfig GetCurentConfig()
        {
            return _currentConfig;
        }

        public TVM GetCurentConfigVM()
        {
            return _currentConfigVM;
        }

        public void Reload(bool bind)
        {
            _repository.ReLoad();
            ReloadUI(bind);
        }

        /// <summary>
        /// Lists the configurations and makes the view model of the chosen one; bind shows it.
        /// </summary>
        public void ReloadUI(bool bind)
        {
            var configs = GetConfigsFromrepository().ToList();
            _currentConfig = configs.FirstOrDefault(x => x.ConfigurationName == _defaultConfigName) ?? configs.FirstOrDefault();
            _currentConfigVM = _currentConfig == null ? default(TVM) : _createViewModel(_currentConfig);
            _form.listBox.ItemsSource = configs;
            _form.listBox.SelectedItem = _currentConfig;
            if (bind)
            {
                _form.BindCurrentConfig(_currentConfigVM);
            }
        }

        /// <summary>
        /// Saves the chosen configuration and remembers it as the one to show next time.
        /// </summary>
        public void PersistDefault()
        {
            if (_currentConfig == null)
            {
                return;
            }
            _currentConfig.Persist("");
            _repository.DefaultConfigInfo.ConfigurationName = _currentConfig.ConfigurationName;
            _repository.DefaultConfigInfo.Persist();
        }

        public void SetIcon(BitmapImage icon)
        {
            if (icon != null)
            {
                _form.Icon = icon;
            }
        }

        public void SetGetValueReservedNames()
        {
            ReservedNames.Clear();
            ReservedNames.AddRange(GetConfigsFromrepository().Select(x => x.ConfigurationName));
        }

        /// <summary>
        /// Saves a new configuration under a free name and shows it.
        /// </summary>
        public void btCreateNew_Click(object sender, RoutedEventArgs e)
        {
            var config = _repository.GetNewDefaultConfig();
            config.IsPedefinedConfig = false;
            config.ConfigurationName = TreeConfigurationSelectionViewModel.GetNonExestingName(
                Ac.Mui.Localization.GetString("NewConfig"), ReservedNames.Union(GetConfigsFromrepository().Select(x => x.ConfigurationName)));
            config.Persist("");
            _defaultConfigName = config.ConfigurationName;
            Reload(true);
            SetGetValueReservedNames();
        }
    }
}
