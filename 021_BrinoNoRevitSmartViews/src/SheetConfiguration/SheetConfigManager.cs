/*
 * Connects a tree-configuration window to the sheet configurations of the active Revit document.
 * The constructor captures the document, gets the repository, and gives the base manager a factory
 * that wraps each configuration in a SheetConfigViewTabsVM. It then swaps in its own create-new
 * handler and replaces OK/Cancel with a single action button. That button places views on sheets
 * from the current configuration and then persists the default. Create-new saves a fresh, uniquely
 * named configuration, reloads, and persists it as the default.
 */
using System;
using System.Windows;
using BrinoNo.CommonControls.UI.TreeConfiguration;
using BrinoNo.CommonControls.UI.TreeConfiguration.Configuration;
using BrinoNo.Revit.SmartViews.SheetConfiguration.BusinessLogic;
using Ac.AppApi;
using Ac.Mui;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.SmartViews.SheetConfiguration.DataModels;
using System.Linq;

namespace BrinoNo.Revit.SmartViews.SheetConfiguration
{
    public class SheetConfigManager: GenericConfigManager<SheetConfigurationWorkShopManager, SheetConfigViewTabsVM>
    {
        /// <summary>
        /// Captured once at construction; the action button places sheets into this document even
        /// if another document becomes active later.
        /// </summary>
        Document _doc;
        public SheetConfigManager(TreeConfigMainWindow form, UIApplication uiApp, string activateConfiguration = "",
            System.Windows.Media.Imaging.BitmapImage _icon = null)
        {
            _doc = uiApp.ActiveUIDocument.Document;

            form.TreeConfigCreateNewMenuItem.Visibility = Visibility.Visible;
            var repository = SheetConfigRepository.GetRepository(_doc);

            // The base manager calls this factory for each configuration; every view model gets
            // uiApp so its tabs can read the active document.
            Func<SheetConfigurationWorkShopManager, SheetConfigViewTabsVM> func = x => new SheetConfigViewTabsVM(x, uiApp);
            base.Initalize(repository, func, form,_doc, activateConfiguration);

            base.SetIcon(_icon);

            // Removing the base handler first means one click runs only this class's version; if
            // the base never subscribed it, the -= does nothing.
            form.TreeConfigCreateNewMenuItem.Click -= base.btCreateNew_Click;
            form.TreeConfigCreateNewMenuItem.Click += btCreateNew_Click;


            // The window offers the place-views action in place of OK and Cancel.
            form.buttonActionByConfig.Visibility = Visibility.Visible;
            form.buttonOk.Visibility = Visibility.Collapsed;
            form.buttonCancel.Visibility = Visibility.Collapsed;
            form.buttonActionByConfig.Content = Localization.GetString("PlaceViewsOnTheSheets");
            form.buttonActionByConfig.Click += buttonActionByConfig_Click;

            form.btSaveA.Click += BtSaveA_Click;
            base.SetGetValueReservedNames();
        }

        private void BtSaveA_Click(object sender, RoutedEventArgs e)
        {
            PersistDefault();
        }

        private void buttonActionByConfig_Click(object sender, RoutedEventArgs e)
        {
            // Placement runs before PersistDefault with no try block, so an exception from
            // PlaceSheets skips persisting.
            var config = GetCurentConfig();
            new PlaceSheetsWithViews().PlaceSheets(_doc, config);
            PersistDefault();

        }

        private void btCreateNew_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var config = _repository.GetNewDefaultConfig();
                // Marked as not predefined, unlike the configuration the repository seeds when it
                // finds none.
                config.IsPedefinedConfig = false;
                var defaultName = Localization.GetString("NewConfig");
                var configs = GetConfigsFromrepository();

                // The name is checked against every stored configuration name, so the new file
                // does not take an existing configuration's name.
                config.ConfigurationName = TreeConfigurationSelectionViewModel.GetNonExestingName(defaultName, configs.Select(c => c.ConfigurationName));
                
                config.Persist("");
                // The new name is recorded as the default before Reload and PersistDefault use it.
                _defaultConfigName = config.ConfigurationName;
                Reload(true);
                PersistDefault();

            }
            catch
            {
                
            }

           
            
        }
    }
}
