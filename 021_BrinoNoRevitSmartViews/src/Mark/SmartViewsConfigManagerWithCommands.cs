/*
 * Backs a WPF editor for the ordered list of assembly view configuration items held by the current
 * SmartViewsWorkShopmanager. It exposes add, duplicate, delete, reorder and template-editing
 * actions as commands that are built the first time they are read. Each action begins by fetching
 * the current configuration through GetCurentConfig and casting it, so it works on whichever
 * manager is current at call time. New and duplicated items pass through InitNewItemBeforeAdd,
 * then insertion, then OnNewItemAdded, which wires their change events to the manager. After
 * reorders and template edits the list is rotated in place so every item is removed and re-added,
 * and most actions swallow exceptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Application;
using BrinoNo.Revit.FramingDimensioning.DataAccess;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.FramingExtensions4D.BusinessLogic.Session;
using BrinoNo.Revit.FramingExtensions4D.Classes.Dimensions;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using BrinoNo.Revit.FramingExtensions4D.Forms.WorkShopWindows.MessageBox;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.MenuBuilder.SetupViews.EventsHandling;
using BrinoNo.Revit.SmartTags;
using BrinoNo.Utilities.SerializationUtils;
using BrinoNo.Revit.WPFStyles.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Prism.Commands;
using Application = System.Windows.Application;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Drawing.Color;
using DelegateCommand = Prism.Commands.DelegateCommand;
using Rectangle = System.Drawing.Rectangle;
using Window = System.Windows.Window;
using Microsoft.Win32;

namespace BrinoNo.Revit.SmartViews.Mark
{
    /// <summary>
    /// Relies on the base ConfigManager for Doc and GetCurentConfig; PropertyChanged is raised only
    /// through OnPropertyChanged.
    /// </summary>
    public class SmartViewsConfigManagerWithCommands : ConfigManager, INotifyPropertyChanged
    {
        /// <summary>
        /// Command backing fields, each filled on the first read of its property.
        /// </summary>
        private ICommand _delete;
        private ICommand _duplicate;
        private ICommand _editDimensioning;
        private ICommand _editTagging;
        private ICommand _moveDown;
        private ICommand _moveUp;
        private ICommand _new;
        /// <summary>
        /// Passed to the tagging window by EditTagging.
        /// </summary>
        private UIApplication _uiApp;
        /// <summary>
        /// Image handed to the tagging and dimensioning windows; null when the caller gives none.
        /// </summary>
        private readonly BitmapImage _titleImg;
        /// <summary>
        /// Path of the AppSettings file that ShowEditDimensioning reads and writes; the constructor
        /// does not set it.
        /// </summary>
        public string PathSmartDimensionsAppSettings;

        /// <summary>
        /// Only uiApp and titleImg are kept, and the base receives the active UI document's
        /// document, so a document must be open when this is built.
        /// </summary>
        public SmartViewsConfigManagerWithCommands(global::BrinoNo.Revit.FramingExtensions4D.Forms.MainWindow form, UIApplication uiApp, string currentConfigurationName, BitmapImage titleImg = null) : base(uiApp.ActiveUIDocument.Document)
        {
            _uiApp = uiApp;
            _titleImg = titleImg;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Built on first read and cached; the command can run only while some item is selected.
        /// Assigning through the setter replaces the cached command.
        /// </summary>
        public ICommand Delete
        {
            get
            {
                if (_delete == null)
                {
                    _delete = new RelayCommandWithRS(param => RemoveItem(), param => IsAnySelected(null));
                }

                return _delete;
            }
            set => _delete = value;
        }

        /// <summary>
        /// Same lazy pattern and the same selection test as Delete.
        /// </summary>
        public ICommand Duplicate
        {
            get
            {
                if (_duplicate == null)
                {
                    _duplicate = new RelayCommandWithRS(param => DuplicateItem(), param => IsAnySelected(null));
                }

                return _duplicate;
            }
            set => _duplicate = value;
        }

        /// <summary>
        /// Can run only while a selected item is not a SheetDesign view, so a selection made of
        /// sheet items alone cannot be moved.
        /// </summary>
        public ICommand MoveDown
        {
            get
            {
                if (_moveDown == null)
                {
                    _moveDown = new RelayCommandWithRS(param => MoveItemDown(), param => IsAnySelectedNotSheet(null));
                }

                return _moveDown;
            }
            set => _moveDown = value;
        }

        public ICommand MoveUp
        {
            get
            {
                if (_moveUp == null)
                {
                    _moveUp = new RelayCommandWithRS(param => MoveItemUp(), param => IsAnySelectedNotSheet(null));
                }

                return _moveUp;
            }
            set => _moveUp = value;
        }

        /// <summary>
        /// No can-execute predicate is passed here, and new items made through this command are
        /// frame elevation views.
        /// </summary>
        public ICommand New
        {
            get
            {
                if (_new == null)
                {
                    _new = new RelayCommandWithRS(param => AddNewItem(RevitAssemblyViewType.FrameElevationViewAll));
                }

                return _new;
            }
            set => _new = value;
        }

        /// <summary>
        /// No predicate is passed, so this command does not depend on the selection.
        /// </summary>
        public ICommand EditDimensioning
        {
            get
            {
                if (_editDimensioning == null)
                {
                    _editDimensioning = new RelayCommandWithRS(param => ShowEditDimensioning());
                }

                return _editDimensioning;
            }
            set => _editDimensioning = value;
        }

        public ICommand EditTagging
        {
            get
            {
                if (_editTagging == null)
                {
                    _editTagging = new RelayCommandWithRS(param => ShowTagging(_uiApp));
                }

                return _editTagging;
            }
            set => _editTagging = value;
        }

        /// <summary>
        /// Inserts a new item named NEW just after the first selected item, or appends it when
        /// nothing is selected or the selected item is last.
        /// </summary>
        public void AddNewItem(RevitAssemblyViewType viewType = RevitAssemblyViewType.FrameElevationViewAll)
        {
            try
            {
                var curManager = GetCurentConfig() as SmartViewsWorkShopmanager;
                var newItem = new SmartViewConfigItem(viewType, true, "NEW");
                var curSelectedItem = curManager.SmartViewsConfig.AssemblyViewConfigItems.FirstOrDefault(x => x.IsSelected);
                // -1 tells the private AddNewItem to append. Example: with 4 items and the
                // selection at index 1, the new item goes to index 2; with the selection at index
                // 3, index + 1 equals 4, so it is appended.
                var insertPos = -1;
                try
                {
                    if (curSelectedItem != null)
                    {
                        insertPos = curManager.SmartViewsConfig.AssemblyViewConfigItems.IndexOf(curSelectedItem);
                        if ((insertPos + 1) == curManager.SmartViewsConfig.AssemblyViewConfigItems.Count)
                        {
                            insertPos = -1;
                        }
                        else
                        {
                            insertPos++;
                        }
                    }
                }
                catch (Exception e)
                {
                }

                // Insertion comes before OnNewItemAdded, so the item is already in the list when
                // its events are wired and the uniqueness check runs.
                AddNewItem(curManager, newItem, insertPos);
                OnNewItemAdded(curManager, newItem);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Has no catch, so a failure reaches the command. The list is refreshed after the tagging
        /// window returns.
        /// </summary>
        private void ShowTagging(UIApplication uiApp)
        {
            var curManager = GetCurentConfig() as SmartViewsWorkShopmanager;
            ShowTagsConfiguration.Show(uiApp, _titleImg);
            RefreshAssemblyViews(curManager);
        }

        /// <summary>
        /// Opens the dimensioning configuration window with the last used configuration name
        /// preselected, and after a confirmed result refreshes the views and saves the chosen name.
        /// </summary>
        public void ShowEditDimensioning()
        {
            try
            {
                var curManager = GetCurentConfig() as SmartViewsWorkShopmanager;
                var curSelectedItem =
                    curManager.SmartViewsConfig.AssemblyViewConfigItems.FirstOrDefault(x => x.IsSelected);
                string curConfigName = "";
                var insertPos = -1;
                bool? sDialogResult = null;
                var appsettingsRepository =
                    new ConfigurationFileRepository<AppSettings>(PathSmartDimensionsAppSettings);
                if (appsettingsRepository != null)
                {
                    // Only the first stored AppSettings entry is read; a null or empty result
                    // leaves curConfigName at its initial value.
                    var repo = appsettingsRepository.Get();
                    if (repo != null && repo.Count > 0)
                    {
                        curConfigName = (string) appsettingsRepository.Get()[0].LastUsedConfigurationName;
                    }
                }

                // curConfigName goes in as the preselected name and comes back through the out
                // argument as the name chosen in the window.
                sDialogResult = new FramingAssemblyDimensionConfigurationsShower().ShowDimensioningConfigWindow(false,
                    curConfigName, out curConfigName, _titleImg);
                // Only a true dialog result leads to the refresh and save; false or null leaves
                // the stored settings untouched.
                if (sDialogResult.HasValue && sDialogResult.Value && insertPos == -1)
                {
                    // The SmartAssembliesCache dimensioning configs are rebuilt only when the
                    // framing dimensioning system is off.
                    if (!GLOBAL_SETTINGS.UseFramingDimensioningSystem)
                        SmartAssembliesCache.RefreshDimensioningConfigsCache();
                    RefreshAssemblyViews(curManager);
                    // Saves an AppSettings entry holding the chosen name and an empty GUID.
                    appsettingsRepository.Save(new AppSettings
                    {
                        Name = "AppSettings",
                        LastUsedConfiguration = Guid.Empty,
                        LastUsedConfigurationName = curConfigName
                    });
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Returns false instead of throwing when the current config is not a
        /// SmartViewsWorkShopmanager, because the null cast result fails inside the try. The
        /// argument is ignored.
        /// </summary>
        public bool IsAnySelected(object command)
        {
            try
            {
                var curManager = GetCurentConfig() as SmartViewsWorkShopmanager;
                if (curManager.SmartViewsConfig.AssemblyViewConfigItems.Any(x => x.IsSelected) == true)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// True when at least one item is both selected and not a SheetDesign view, so a selected
        /// sheet next to a selected non-sheet item still gives true.
        /// </summary>
        public bool IsAnySelectedNotSheet(object command)
        {
            try
            {
                var curManager = GetCurentConfig() as SmartViewsWorkShopmanager;
                if (curManager.SmartViewsConfig.AssemblyViewConfigItems.Any(x =>
                        x.IsSelected == true && x.AssemblieViewType != RevitAssemblyViewType.SheetDesign))
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        public void OnPropertyChanged(string name)
        {
            // Copying the event to a local means the null check and the call see the same handler
            // list.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Copies dimensioning and view-template values into the config, then rotates the list once
        /// per item so every item is removed and re-added while the final order stays the same.
        /// </summary>
        public void RefreshAssemblyViews(SmartViewsWorkShopmanager curManager)
        {
            try
            {
                SmartViewsSetupView.AssignDimensioningAndViewTemplateValues(curManager.SmartViewsConfig);
                var cnt = curManager.SmartViewsConfig.AssemblyViewConfigItems.Count;
                // Example with A, B, C: after one pass the list is B, C, A; after two, C, A, B;
                // after three, A, B, C again.
                for (int i = 0; i < cnt; i++)
                {
                    var tmpItem = curManager.SmartViewsConfig.AssemblyViewConfigItems.First();
                    curManager.SmartViewsConfig.AssemblyViewConfigItems.RemoveAt(0);
                    curManager.SmartViewsConfig.AssemblyViewConfigItems.Add(tmpItem);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Removes items whose IsSelected is set; any exception is swallowed.
        /// </summary>
        public void RemoveItem()
        {
            try
            {
                var curManager = GetCurentConfig() as SmartViewsWorkShopmanager;
                foreach (var item in curManager.SmartViewsConfig.AssemblyViewConfigItems)
                {
                    if (item.IsSelected)
                    {
                        curManager.SmartViewsConfig.AssemblyViewConfigItems.Remove(item);
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Copies the first selected item into a new item whose name gets a trailing 1, so Wall
        /// becomes Wall1. The copy goes directly after the source, or is appended when the source
        /// is last. There is no catch, so errors reach the command.
        /// </summary>
        private void DuplicateItem()
        {
            var curManager = GetCurentConfig() as SmartViewsWorkShopmanager;
            var curSelectedSmartViewConfigItem = curManager.SmartViewsConfig.AssemblyViewConfigItems.FirstOrDefault(x => x.IsSelected);
            SmartViewConfigItem newItem = null;
            if (curSelectedSmartViewConfigItem != null)
            {
                var insertPos = curManager.SmartViewsConfig.AssemblyViewConfigItems.IndexOf(curSelectedSmartViewConfigItem);
                newItem = new SmartViewConfigItem(curSelectedSmartViewConfigItem.AssemblieViewType,
                    curSelectedSmartViewConfigItem.CreateFreeView,
                    curSelectedSmartViewConfigItem.ViewName + "1");
                if ((insertPos + 1) == curManager.SmartViewsConfig.AssemblyViewConfigItems.Count)
                {
                    insertPos = -1;
                }
                else
                {
                    insertPos++;
                }

                // The item is inserted before its templates are copied, so the lists set by
                // InitNewItemBeforeAdd are then replaced by copies of the source's templates.
                AddNewItem(curManager, newItem, insertPos);
                CopyFromSelected(curSelectedSmartViewConfigItem, newItem);
            }

            // Nothing is wired when no item was selected.
            if (newItem != null)
            {
                OnNewItemAdded(curManager, newItem);
            }
        }

        /// <summary>
        /// Gives newItem its own copies of the source's view template, view type template and
        /// dimensioning template, then sets the document and template lists again from the source.
        /// When copySettings is false, the explicit copying of the selected id and GUID is skipped.
        /// </summary>
        private void CopyFromSelected(IViewConfigItem item, SmartViewConfigItem newItem, bool copySettings = true)
        {
            newItem.ViewTemplate = DuplicateObject<ViewTemplateConfigItem>(item.ViewTemplate);
            newItem.ViewTemplate._doc = item.ViewTemplate._doc;
            newItem.ViewTemplate.AllViewTemplates = item.ViewTemplate.AllViewTemplates;
            if (copySettings)
            {
                newItem.ViewTemplate.ViewTemplateId = item.ViewTemplate.ViewTemplateId;
            }


            // A failure in the view type part is swallowed, so the dimensioning template is still
            // copied; a failure in the view template part above reaches the caller.
            try
            {
                newItem.ViewTypeTemplate = DuplicateObject<ViewTypeConfigItem>(item.ViewTypeTemplate);
                newItem.ViewTypeTemplate.InitDocument(item.ViewTypeTemplate.GetDocument());
                newItem.ViewTypeTemplate.AllTemplates = item.ViewTypeTemplate.AllTemplates;
                if (copySettings)
                {
                    newItem.ViewTypeTemplate.RevitElementId = item.ViewTypeTemplate.RevitElementId;
                }
            }
            catch
            {
            }

            newItem.DimensioningTemplate = DuplicateObject<DimensioningConfigItem>(item.DimensioningTemplate);
            newItem.DimensioningTemplate.AllTemplates = item.DimensioningTemplate.AllTemplates;
            if (copySettings)
            {
                newItem.DimensioningTemplate.DimensioningGUID = item.DimensioningTemplate.DimensioningGUID;
            }

        }

        /// <summary>
        /// Deep-copies by writing obj to XML with one serializer and reading it back as T with
        /// another. Only what the XML round trip carries reaches the copy, and CopyFromSelected
        /// sets the document and template lists again after each copy.
        /// </summary>
        public T DuplicateObject<T>(T obj)
        {
            var objAsString = global::BrinoNo.Revit.Extentions.Utilities.Serializer.SerializeXml(obj);
            var newobjFromString = (T) global::BrinoNo.Utilities.SerializationUtils.Serializer.DeserializeXml(objAsString, typeof(T), true);
            return newobjFromString;
        }

        /// <summary>
        /// Swaps the first selected item with the one after it, then refreshes the list.
        /// </summary>
        private void MoveItemDown()
        {
            try
            {
                var curManager = GetCurentConfig() as SmartViewsWorkShopmanager;
                var curSelectedItem = curManager.SmartViewsConfig.AssemblyViewConfigItems.ToList()
                    .Find(x => x.IsSelected);
                if (curSelectedItem != null)
                {
                    int itemIndex = curManager.SmartViewsConfig.AssemblyViewConfigItems.IndexOf(curSelectedItem);
                    // Postfix increment: newIndex keeps the old index and itemIndex becomes the
                    // next one. Example: a selection at index 2 swaps indexes 2 and 3; when the
                    // item is last, the read past the end throws and the catch leaves the order
                    // unchanged.
                    int newIndex = itemIndex++;
                    var cache = curManager.SmartViewsConfig.AssemblyViewConfigItems[newIndex];
                    curManager.SmartViewsConfig.AssemblyViewConfigItems[newIndex] =
                        curManager.SmartViewsConfig.AssemblyViewConfigItems[itemIndex];
                    curManager.SmartViewsConfig.AssemblyViewConfigItems[itemIndex] = cache;
                    RefreshAssemblyViews(curManager);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Swaps the first selected item with the one before it, then refreshes the list.
        /// </summary>
        private void MoveItemUp()
        {
            try
            {
                var curManager = GetCurentConfig() as SmartViewsWorkShopmanager;
                var curSelectedItem = curManager.SmartViewsConfig.AssemblyViewConfigItems.ToList()
                    .Find(x => x.IsSelected);
                if (curSelectedItem != null)
                {
                    int itemIndex = curManager.SmartViewsConfig.AssemblyViewConfigItems.IndexOf(curSelectedItem);
                    // Postfix decrement: newIndex keeps the old index and itemIndex becomes the
                    // previous one. A selection at index 0 gives -1, whose read throws and is
                    // caught with the list unchanged.
                    int newIndex = itemIndex--;
                    var cache = curManager.SmartViewsConfig.AssemblyViewConfigItems[newIndex];
                    curManager.SmartViewsConfig.AssemblyViewConfigItems[newIndex] =
                        curManager.SmartViewsConfig.AssemblyViewConfigItems[itemIndex];
                    curManager.SmartViewsConfig.AssemblyViewConfigItems[itemIndex] = cache;
                    RefreshAssemblyViews(curManager);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Index -1 appends and any other value inserts at that position. A failure in setup or
        /// insertion is swallowed, and the item is then not in the list.
        /// </summary>
        private void AddNewItem(SmartViewsWorkShopmanager curManager, SmartViewConfigItem newItem, int index = -1)
        {
            try
            {
                InitNewItemBeforeAdd(curManager, newItem);
                if (index == -1)
                {
                    curManager.SmartViewsConfig.AssemblyViewConfigItems.Add(newItem);
                }
                else
                {
                    curManager.SmartViewsConfig.AssemblyViewConfigItems.Insert(index, newItem);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Loads the saved tagging configs into the item and routes change events from the item and
        /// from its view template to the manager.
        /// </summary>
        private void OnNewItemAdded(SmartViewsWorkShopmanager curManager, SmartViewConfigItem newItem)
        {
            try
            {
                List<GuidAndName> guidAndNames = TaggingRepository.GetAllTaggingConfigs();
                newItem.SetAllTaggingTemplates(guidAndNames);
                newItem.PropertyChanged -= curManager.OnItemPropertyChanged; // prevent double subscription
                newItem.PropertyChanged += curManager.OnItemPropertyChanged;
                newItem.ViewTemplate.PropertyChanged -= curManager.OnItemPropertyChanged; // prevent double subscription
                newItem.ViewTemplate.PropertyChanged += curManager.OnItemPropertyChanged;
                // The uniqueness check runs only for non-sheet items and only when the base class
                // has a document.
                if (newItem.AssemblieViewType != RevitAssemblyViewType.SheetDesign && Doc != null)
                {
                    curManager.SmartViewsConfig.IsAllItemsUniquelyComparable();
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Gives the new item the first existing item's document and template lists, so it offers
        /// the same choices as the items already listed.
        /// </summary>
        private static void InitNewItemBeforeAdd(SmartViewsWorkShopmanager curManager, SmartViewConfigItem newItem)
        {
            // With no item to copy from, the new item takes its templates from the document, as
            // the setup window gives them to every item.
            if (curManager.SmartViewsConfig.AssemblyViewConfigItems.Count == 0)
            {
                var single = new SmartViewConfig();
                single.AssemblyViewConfigItems.Add(newItem);
                SmartViewsSetupView.AssignDimensioningAndViewTemplateValues(single);
                return;
            }
            // The new item's view type is passed along with the first item's view template list.
            newItem.SetDoc(curManager.SmartViewsConfig.AssemblyViewConfigItems.First()._doc);
            newItem.ViewTemplate.SetAllViewTemplates(curManager.SmartViewsConfig.AssemblyViewConfigItems.First()._doc,
                curManager.SmartViewsConfig.AssemblyViewConfigItems.First().ViewTemplate.AllViewTemplates, newItem.AssemblieViewType);
            // A failure while setting view type templates is swallowed, so the dimensioning
            // templates are still set.
            try
            {
                newItem.ViewTypeTemplate.SetTemplates(curManager.SmartViewsConfig.AssemblyViewConfigItems.First().ViewTypeTemplate.AllTemplates, curManager.SmartViewsConfig.AssemblyViewConfigItems.First()._doc);
            }
            catch
            {
            }

            // Created when missing so that SetAllTemplates has an object to fill.
            if (newItem.DimensioningTemplate == null)
            {
                newItem.DimensioningTemplate = new DimensioningConfigItem();
            }

            newItem.DimensioningTemplate.SetAllTemplates(curManager.SmartViewsConfig.AssemblyViewConfigItems.First()
                .DimensioningTemplate.AllTemplates);
        }
    }
}
