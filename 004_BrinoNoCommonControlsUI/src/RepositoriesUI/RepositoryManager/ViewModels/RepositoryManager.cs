/*
 * Keeps the list of configurations stored in a folder for a WPF view, tracks which one is
 * selected, and runs save, save-as, rename and delete on it. The constructor only stores
 * collaborators. Initialize builds the commands and, when event saving is on, subscribes to the
 * save, save-as and rename events. Init then loads the configurations asynchronously, adds a
 * default if the list is empty and picks the current one. In direct mode the commands act on the
 * current configuration's file; in event mode they publish an "invoked" event, and the subscribed
 * handlers receive the edited item back. _reservedNames tracks every taken name so the name dialog
 * can refuse duplicates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Base;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using BrinoNo.Repository.Common;
using BrinoNo.Repository.Configuration.Interfaces;
using BrinoNo.Repository.Configuration;
using BrinoNo.Repository.Data.Factory.Interfaces;
using BrinoNo.Repository.Repositories.Interfaces;
using BrinoNo.Revit.WPFStyles.Base;
using BrinoNo.CommonControls.UI.GetValueViews;
using BrinoNo.Repository.Data.Factory.Implemantations;
using BrinoNo.Repository.Repositories.Implementations;
using BrinoNo.Utilities;
using Prism.Events;
using System.IO;
using Ac.Mui;
using Localization = Ac.Mui.Localization;

namespace BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    public class RepositoryManager<T>: ViewModelBaseWithUIValidation, IConfigManagerVM<T>
    where T : IConfiguration
    {
        #region Private fileds

        private bool _useEventForSaving = false;
        /// <summary>
        /// Names of every loaded configuration, including ones the checker hides from the list,
        /// plus names accepted in the name dialog; a copy is handed to that dialog as names it must
        /// refuse.
        /// </summary>
        private List<string> _reservedNames;

        private IEventAggregator _eventAggregator;
        private string _repositoryPath;
        private IFactory<T> _defaultRepProvider;
        private IDirectoryRepository<T> _currentDirectoryRepository;
        private IFactory<IRepository<T>, string> _fileRepFactory;
        private CurrentRepositoryProvider<T> _currentConfigProvider;
        /// <summary>
        /// Loads every configuration found on disk; the checker below narrows that list to the ones
        /// shown, and a null result from it means the unfiltered list is used.
        /// </summary>
        private IProviderAsync<List<DeserializedObjectFromFile<T>>> _availableConfigsProvider;
        private IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> _availableConfigsChecker;
        //Public

        public static string NonSavableConfigurationGuid = "b6eaef1f-c136-442a-b166-4a7e95197f3a";
        /// <summary>
        /// Resolved once, when the type is first used, so later changes to the UI language do not
        /// affect it.
        /// </summary>
        public static string DefaultConfigurationName = Localization.GetString("globalCaptionDefaultConfiguration", "Default Configuration");

        /// <summary>
        /// Gets or sets whether saving is done through events
        /// </summary>
        public bool UseEventForSaving
        {
            get { return _useEventForSaving; }
            set { _useEventForSaving = value; }
        }

        /// <summary>
        /// Gets or sets the owner window of the dialogs
        /// </summary>
        public Window ParentWindow { get; set; }

        /// <summary>
        /// Gets or sets the event aggregator
        /// </summary>
        public IEventAggregator EventAggregator
        {
            get { return _eventAggregator; }
            set { _eventAggregator = value; }
        }

        private DeserializedObjectFromFile<T> _currentConfig;
        /// <summary>
        /// Gets or sets the current configuration
        /// </summary>
        public DeserializedObjectFromFile<T> CurrentConfig
        {
            get
            {
                return _currentConfig;
            }

            set
            {
                // SetProperty raises PropertyChanged, which after Initialize refreshes all command
                // states; the item is then published on every non-null assignment, so listeners
                // can switch to the newly selected configuration.
                SetProperty(ref _currentConfig, value);
                if (_currentConfig != null)
                {
                    _eventAggregator?.GetEvent<RepositoryChangedEvent<T>>()?.Publish(_currentConfig.Item);
                }
            }
        }

        private ObservableCollection<DeserializedObjectFromFile<T>> _availableConfigurations;
        /// <summary>
        /// Gets or sets a list with the configurations
        /// </summary>
        public ObservableCollection<DeserializedObjectFromFile<T>> AvailableConfigurations
        {
            get { return _availableConfigurations; }
            set { SetProperty(ref _availableConfigurations, value); }
        }

        /// <summary>
        /// Gets or sets the repository changed command
        /// </summary>
        public RelayCommand RepositoryChangedCommand { get; set; }
        /// <summary>
        /// Gets or sets the save command
        /// </summary>
        public RelayCommand SaveCommand { get; set; }
        /// <summary>
        /// Gets or sets the save as command
        /// </summary>
        public RelayCommand SaveAsCommand { get; set; }

        /// <summary>
        /// Gets or sets the rename command
        /// </summary>
        public RelayCommand RenameCommand { get; set; }
        /// <summary>
        /// Gets or sets the delete command
        /// </summary>
        public RelayCommand DeleteCommand { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Stores its arguments without checking them; Initialize must run before any command or
        /// the property-changed refresh is used, and Init must be awaited before the list has
        /// content.
        /// </summary>
        public RepositoryManager(string repositoryPath,
            CurrentRepositoryProvider<T> currentConfigProvider,
            IProviderAsync<List<DeserializedObjectFromFile<T>>> availableConfigsProvider, 
            IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> availableConfigsChecker, 
            
            IFactory<T> defaultRepProvider,

            IDirectoryRepository<T> currentDirectoryRepository,
            IFactory<IRepository<T>, string> fileRepFactory,


            IEventAggregator eventAggregator = null,
            bool useEventForSaving = false )
        {
            _eventAggregator = eventAggregator;
            _useEventForSaving = useEventForSaving;

            _repositoryPath = repositoryPath;
            _currentConfigProvider = currentConfigProvider;
            _availableConfigsProvider = availableConfigsProvider;
            _availableConfigsChecker = availableConfigsChecker;
            _defaultRepProvider = defaultRepProvider;
            _currentDirectoryRepository = currentDirectoryRepository;
            _fileRepFactory = fileRepFactory;
        }

        /// <summary>
        /// The method must be called immediately after object creation in order to init the object
        /// </summary>
        public void Initialize()
        {
            // The commands are built here rather than in the constructor, and
            // RepositoryManager_PropertyChanged, hooked up below, depends on them existing.
            RepositoryChangedCommand = new RelayCommand(ExecuteRepositoryChangedCommand, CanExecuteRepositoryChangedCommand);
            SaveCommand = new RelayCommand(ExecuteSaveCommand, CanExecuteSaveCommand);
            SaveAsCommand = new RelayCommand(ExecuteSaveAsCommand, CanExecuteSaveAsCommand);
            RenameCommand = new RelayCommand(ExecuteRenameCommand, CanExecuteRenameCommand);
            DeleteCommand = new RelayCommand(ExecuteDeleteCommand, CanExecuteDeleteCommand);


            // The flag is read only at this moment, so setting UseEventForSaving after Initialize
            // does not add or remove subscriptions.
            if (_useEventForSaving)
            {
                // A null aggregator skips the subscriptions, and event-driven saving then never
                // reaches SaveItem, SaveAsItem or RenameItem.
                _eventAggregator?.GetEvent<RepositorySaveEvent<T>>().Subscribe(SaveItem);
                _eventAggregator?.GetEvent<RepositorySaveAsEvent<T>>().Subscribe(SaveAsItem);
                _eventAggregator?.GetEvent<RepositoryRenameEvent<T>>().Subscribe(RenameItem);
            }
            // Any property change re-evaluates the state of all four commands, so UI validation
            // errors and the current selection are reflected in the buttons.
            PropertyChanged += RepositoryManager_PropertyChanged;
        }

        private void RepositoryManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Exceptions while refreshing are swallowed so that a property change or a CanExecute
            // call never throws.
            try
            {
                SaveCommand.OnCanExecuteChanged();
                SaveAsCommand.OnCanExecuteChanged();
                RenameCommand.OnCanExecuteChanged();
                DeleteCommand.OnCanExecuteChanged();
            }
            catch
            {

            }
            
        }

        /// <summary>
        /// Method must be called immediately after creation the object Reporitory manager in order to init the object to init the manager asynchronously.
        /// </summary>
        /// <returns></returns>
        public async Task Init()
        {
            var availableConfigs =   await _availableConfigsProvider.Provide();
            // Reserved names are taken from the unfiltered list, so names of configurations the
            // checker hides still count as taken.
            _reservedNames = (availableConfigs?.Select(x => x.Item.ConfigurationName)?.ToList()) ?? new List<string>();
            var availableConfigsFiltered =  _availableConfigsChecker?.Provide(availableConfigs)?? availableConfigs;
            AvailableConfigurations = new ObservableCollection<DeserializedObjectFromFile<T>>(availableConfigsFiltered);
            // Runs after AvailableConfigurations is assigned, because it reads and adds to that
            // collection.
            AddDefaultIfEmpty(availableConfigs);
            //Get current configuration
            if (availableConfigsFiltered.Any(x=>x.Item?.GUID.ToLower() == NonSavableConfigurationGuid))
            {
                // A non-savable configuration in the shown list always wins over the stored
                // current choice.
                CurrentConfig = AvailableConfigurations.FirstOrDefault(x => x.Item?.GUID.ToLower() == NonSavableConfigurationGuid);
            }
            else
            {
                // Otherwise the stored current GUID is matched against the list; if nothing
                // matches, the first entry is used, or null when the list is empty.
                var current =  _currentConfigProvider.GetCurrentRepository();
                CurrentConfig = AvailableConfigurations.FirstOrDefault(x => x.Item?.GUID == current?.GUID)
                    ?? AvailableConfigurations.FirstOrDefault();
            }
           
        }

        /// <summary>
        /// Does something only when the shown list is empty. A non-savable default is added in
        /// memory only, with a null path and no file repository. Any other default is checked
        /// against the taken names. If the default caption is already used, GetNameWithNumber
        /// returns a different name, and the default takes that name and a fresh GUID so it cannot
        /// collide with the hidden one. If the caption is free, the factory's name and GUID are
        /// kept. The result is written to the folder and wrapped with a file repository for its
        /// path.
        /// </summary>
        private void AddDefaultIfEmpty(List<DeserializedObjectFromFile<T>> availableNotFilteredConfigs)
        {
            if (AvailableConfigurations.IsNullOrEmptyIList())
            {
                var defaultConfig = _defaultRepProvider.Construct();
                if (defaultConfig.GUID?.ToLower()== NonSavableConfigurationGuid)
                {
                    // The null path and missing FileRep mean SaveItem and SetCurrentRep never
                    // write this entry to disk.
                    var obj = new DeserializedObjectFromFile<T>(defaultConfig, null);
                    AvailableConfigurations.Add(obj);
                }
                else
                {
                    var takenNames = (availableNotFilteredConfigs?.Select(x => x.Item.ConfigurationName) ?? Enumerable.Empty<string>())
                        .Concat(_reservedNames ?? new List<string>()).ToList();
                    if (takenNames.Any())
                    {
                        var name = StringUtils.GetNameWithNumber(Localization.GetString("globalCaptionDefaultConfiguration", "Default Configuration"),
                       takenNames);

                        if (name!= Localization.GetString("globalCaptionDefaultConfiguration", "Default Configuration"))
                        {
                            defaultConfig.ConfigurationName = name;
                            defaultConfig.GUID = Guid.NewGuid().ToString();
                        }
                    }
                    

                    //Add new repository
                    string path = _currentDirectoryRepository.Save(defaultConfig.ConfigurationName, defaultConfig);
                    var repObj = new DeserializedObjectFromFile<T>(defaultConfig, path);
                    // The file repository built here is what Save, Rename and Delete later use for
                    // this entry.
                    repObj.FileRep = _fileRepFactory.Construct(path);
                    AvailableConfigurations.Add(repObj);
                }
               
            }
        }

        #endregion

        #region Commands

        #region Repository Changed
        private bool CanExecuteRepositoryChangedCommand(object obj)
        {
            return true;
        }
        private void ExecuteRepositoryChangedCommand(object obj)
        {

        }
        #endregion
        #region SaveCommand
        private bool CanExecuteSaveCommand(object obj)
        {
            // Saving is refused while the view has validation errors and for the non-savable
            // configuration.
            return !_uiErrors.Any() && _currentConfig?.Item?.GUID?.ToLower() != NonSavableConfigurationGuid;
        }
        /// <summary>
        /// Save command
        /// </summary>
        public void ExecuteSaveCommand(object obj)
        {
            // Direct mode writes the current item to its own file. Event mode only publishes a
            // request, leaving the save to whoever handles it; SaveItem is the subscribed handler
            // for RepositorySaveEvent.
            if (!_useEventForSaving)
            {
                _currentConfig.FileRep.Save(_currentConfig.Item);
            }
            else
            {
                _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Publish();
            }
        }

        /// <summary>
        /// Stores the edited item on the current entry first. The file is written only when the
        /// entry has a file repository, and SetCurrentRep then writes it again and records it as
        /// the current configuration.
        /// </summary>
        public void SaveItem(T item)
        {
            _currentConfig.Item = item;
            if (_currentConfig.FileRep !=null)
            {
                _currentConfig.FileRep.Save(item);
                SetCurrentRep();              
            }
        }


        #endregion

        #region SaveAsCommand
        private bool CanExecuteSaveAsCommand(object obj)
        {
            // Save-as stays available for the non-savable configuration, since copying it is the
            // only way to turn it into a stored one.
            return !_uiErrors.Any();
        }


        /// <summary>
        /// Save as command
        /// </summary>
        public void ExecuteSaveAsCommand(object obj)
        {
            if (!_useEventForSaving)
            {
                SaveAsItem();
            }
            else
            {
                _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Publish();
            }
        }

        public void SaveAsItem(T item)
        {
            // The edited item is put into the current entry before copying, so the new
            // configuration is cloned from the edited state. A successful dialog replaces
            // _currentConfig, and that reference change is how a cancelled save-as is told apart;
            // after a cancel, the edited item stays on the old entry.
            var previousConfig = _currentConfig;
            _currentConfig.Item = item;
            SaveAsItem();
            if (_currentConfig != previousConfig)
            {
                SetCurrentRep();
            }
        }

        /// <summary>
        /// Asks for a name with rename set to false, so the source name stays reserved. The
        /// source's companion folder is copied, the item is cloned, and the clone is stored under a
        /// new GUID, added to the list and made current.
        /// </summary>
        private void SaveAsItem()
        {
            var currentName= _currentConfig.Item.ConfigurationName;
            if (_currentConfig.Item.GUID?.ToLower() == NonSavableConfigurationGuid)
            {
                // The non-savable configuration suggests a generic new name instead of its own.
                currentName = Localization.GetString("globalCaptionNewName", "New Name");
            }
            var name = GetName(Localization.GetString("buttonSaveAs", "Save As"), currentName, false);
            if (!string.IsNullOrWhiteSpace(name))
            {
                //Copy revitk local file to configurations folder
                
                try
                {
                    // The companion folder name is the configuration name with spaces removed, for
                    // example "My Setup" becomes "MySetup"; copy failures are ignored, so the
                    // configuration itself is still saved.
                    var currentRevitConfigPath = Path.Combine(_repositoryPath, _currentConfig.Item.ConfigurationName.Replace(" ", ""));
                    if (InputOutputUtilities.DirectoryExists(currentRevitConfigPath))
                    {
                        var newFilePath = Path.Combine(_repositoryPath, name.Replace(" ", ""));
                        InputOutputUtilities.CreateDirectory(newFilePath);
                        InputOutputUtilities.CopyDirectoryAndSubDirectories(currentRevitConfigPath, newFilePath, true, "*.*");
                    }
                }
                catch
                {

                }

                //Create new empty configuration
                var item = BrinoNo.Utilities.SerializationUtils.Serializer.CloneObjectByXml<T>(_currentConfig.Item);
                // The XML clone keeps the copy from sharing object references with the source item
                // before it is renamed and given a new GUID.
                item.ConfigurationName = name;
                item.GUID = Guid.NewGuid().ToString();
                string path = _currentDirectoryRepository.Save(name, item);
                var repObj = new DeserializedObjectFromFile<T>(item, path);
                repObj.FileRep = _fileRepFactory.Construct(path);

                // A non-savable source leaves the list, so its saved copy replaces it.
                if (_currentConfig.Item.GUID?.ToLower() == NonSavableConfigurationGuid)
                {
                    AvailableConfigurations.Remove(_currentConfig);
                }
                AvailableConfigurations.Add(repObj);
                CurrentConfig = repObj;
            }
        }
        #endregion

        #region RenameCommand

        private bool CanExecuteRenameCommand(object obj)
        {
            // Renaming follows the same rule as saving.
            return !_uiErrors.Any() && _currentConfig?.Item?.GUID?.ToLower() != NonSavableConfigurationGuid;
        }

        /// <summary>
        /// Rename command
        /// </summary>
        public void ExecuteRenameCommand(object obj)
        {
            if (!_useEventForSaving)
            {
                RenameItem();
            }
            else
            {
                _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Publish();
            }
        }

        public void RenameItem(T item)
        {
            // Stores the item received through the event before renaming, so the renamed file
            // holds the edited state.
            _currentConfig.Item = item;
            RenameItem();
        }
        /// <summary>
        /// Renames the companion folder and writes the item under its new name. The old file is
        /// deleted only after the new one is saved, so a failed save leaves the old file in place.
        /// The same item object then moves into a new entry that replaces the old one in the list.
        /// </summary>
        private void RenameItem()
        {
            // With rename set to true, the dialog logic drops the old name from the reserved list,
            // so the configuration may keep its current name.
            var name = GetName(Localization.GetString("buttonRename", "Rename"), _currentConfig.Item.ConfigurationName, true);
            if (!string.IsNullOrWhiteSpace(name))
            {
                //Rename revitk local file to configurations folder
                try
                {
                    var currentRevitConfigPath = Path.Combine(_repositoryPath, _currentConfig.Item.ConfigurationName.Replace(" ", ""));
                    var newRevitConfigPath = Path.Combine(_repositoryPath, name.Replace(" ", ""));
                    // Folder rename failures are ignored, so the configuration is still renamed
                    // even if its companion folder is missing.
                    InputOutputUtilities.RenameDirectory(currentRevitConfigPath, newRevitConfigPath);
                }
                catch
                {

                }

                _currentConfig.Item.ConfigurationName = name;
                //Save renamed configuration
                string path = _currentDirectoryRepository.Save(name, _currentConfig.Item);
                var repObj = new DeserializedObjectFromFile<T>(_currentConfig.Item, path);
                repObj.FileRep = _fileRepFactory.Construct(path);
                //Delete old configuration
                _currentConfig.FileRep.Delete();

                AvailableConfigurations.Remove(_currentConfig);
                AvailableConfigurations.Add(repObj);
                CurrentConfig = repObj;
            }
        }

        #endregion
        /// <summary>
        /// Shows a modal dialog and returns the entered text when the user confirms. It returns
        /// null on cancel or on any exception, and callers treat that as doing nothing.
        /// </summary>
        private string GetName(string caption, string currentValue, bool rename)
        {
            try
            {
                var getValue = new BrinoNo.CommonControls.UI.GetValueViews.GetValue(true);
                getValue.CheckIsValidFileName = true;
                getValue.Title = caption;
                getValue.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                getValue.tbValue.Text = currentValue;
                // The dialog gets a new list, so it cannot change _reservedNames directly.
                getValue.ReservedNames = _reservedNames?.Select(x => x)?.ToList() ?? new List<string>();

                if (ParentWindow != null)
                {
                    getValue.Owner = ParentWindow;
                }
                // CenterOwner is set even without a ParentWindow, in which case no owner is
                // assigned.
                getValue.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                var result = getValue.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    if (_reservedNames == null) _reservedNames = new List<string>();
                    // On confirm, the reserved names are updated here rather than by callers: a
                    // rename removes every copy of the old name, then the new name is added.
                    if (rename && !string.IsNullOrWhiteSpace(currentValue))
                    {
                        _reservedNames.RemoveAll(x => x == currentValue);
                    }
                    _reservedNames.Add(getValue.tbValue.Text);

                    return getValue.tbValue.Text;
                }
            }
            catch
            {

            }
            

            return null;
        }

#region DeleteCommand

        private bool CanExecuteDeleteCommand(object obj)
        {
            // Delete is blocked only for the non-savable configuration, regardless of validation
            // errors.
            return _currentConfig?.Item?.GUID?.ToLower() != NonSavableConfigurationGuid;
        }

        public void ExecuteDeleteCommand(object obj)
        {
            var msg = string.Format(Localization.GetString("messageAreYouSureYouWantToDeleteFile"),
                _currentConfig.Item.ConfigurationName);

            // The command parameter's text, if any, becomes the confirmation box caption.
            var caption = obj?.ToString() ?? "";
            if (MessageBox.Show(msg, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {

                //1. Delete a configuration
                //Delete configuration from Revit Addin
                try
                {
                    // Folder deletion failures are ignored, so the configuration file is still
                    // deleted.
                    var revitConfigPath = Path.Combine(_repositoryPath, _currentConfig.Item.ConfigurationName.Replace(" ", ""));
                    InputOutputUtilities.DeleteDirectory(revitConfigPath);
                }
                catch
                {

                }

                // Frees the name so a later save-as or rename may use it again.
                _reservedNames?.RemoveAll(x => _currentConfig.Item.ConfigurationName == x);
                _currentConfig.FileRep.Delete();
                AvailableConfigurations.Remove(_currentConfig);
                
                // Passing null leaves numbering to the reserved names, so a default recreated after
                // the last delete does not take a hidden set's name.
                AddDefaultIfEmpty(null);
                AvailableConfigurations = _availableConfigurations;
                //2. Set the current configuration as the first of available
                CurrentConfig = AvailableConfigurations.FirstOrDefault();
            }
        }

#endregion

        #endregion

        /// <summary>
        /// Skips the non-savable configuration. Otherwise it writes the item, when the entry has a
        /// file repository, and stores its GUID and name as current; Init reads that back through
        /// GetCurrentRepository.
        /// </summary>
        public void SetCurrentRep()
        {
            if (_currentConfig.Item.GUID.ToLower()!=NonSavableConfigurationGuid)
            {
                _currentConfig.FileRep?.Save(_currentConfig.Item);
                _currentConfigProvider.Set(_currentConfig.Item.GUID, _currentConfig.Item.ConfigurationName);
            }
        }

        public T GetCurentConfigVM()
        {
            // Returns the item of the selected entry, which still holds edits that have not yet
            // been written to its file.
            return CurrentConfig.Item;
        }

        //Saves the configuration and sets it as default
        public bool SaveAndSetDefaultConfig()
        {
            try
            {
                SetCurrentRep();
            }
            catch
            {
                return false;
            }
            // Any failure inside SetCurrentRep is reported as false.
            return true;
        }

        /// <summary>
        /// Publishes the save request, then records the current GUID and name directly, without
        /// writing the file itself.
        /// </summary>
        public void SaveAndSetCurrentRepWithEvent()
        {
            _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Publish();
            _currentConfigProvider.Set(_currentConfig.Item.GUID, _currentConfig.Item.ConfigurationName);
        }

        /// <summary>
        /// Lets callers force a command-state refresh without changing a property.
        /// </summary>
        public void CanExecute()
        {
            RepositoryManager_PropertyChanged(null, null);
        }
    }
}
