/*
 * Opens the sheet configuration dialog modally for the active Revit document. ShowForm builds the
 * window through a shower keyed by a fixed identifier and sets the icon and resource dictionaries.
 * It then creates a SheetConfigManager, which wires buttons and data, and binds the current
 * configuration's view model. Finally it sizes the window and binds window settings to a file
 * before ShowDialog. It returns the dialog result, or null after showing any exception thrown
 * during setup or display. The constructor that takes a name passes it to the manager as the
 * configuration to activate.
 */
using System;
using BrinoNo.CommonControls.UI.TreeConfiguration;
using BrinoNo.Utilities;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.FramingExtensions4D;
using Ac.AppApi.AppLogEngine;
using Ac.Gui.Forms;
using System.Windows;
using System.Windows.Media.Imaging;
using BrinoNo.Common.UI;
using Ac.Mui;

namespace BrinoNo.Revit.SmartViews.SheetConfiguration
{
    public class SheetConfigView
    {
        /// <summary>
        /// Empty by default and passed to the manager as activateConfiguration.
        /// </summary>
        private string _configNameToOpen = "";

        public SheetConfigView()
        {
        }
        public SheetConfigView(string configNameToOpen)
        {
            _configNameToOpen = configNameToOpen;
        }

        public bool? ShowForm(UIApplication uiApp,  BitmapImage windowIcon = null)
        {
            var title = Localization.GetString("cSheetConfiguration");
            var showerType = new TMainWindow2Shower<SheetConfigViewTabsVM>("B6B08A2C-1B28-4F72-875B-40965A8DE129");
            try
            {
                // The built-in icon is set first and replaced only when the caller supplies
                // windowIcon.
                var image = ImageUtils.BitmapToImageSource(Properties.Resources.cSheetConfiguration16);
                showerType.Form.Icon = image;
                if(windowIcon != null)
                {
                    showerType.Form.Icon = windowIcon;
                }


                // The static document is set before the manager and its view models are created.
                GLOBAL_SETTINGS.DocumentStatic = uiApp.ActiveUIDocument.Document;

                TreeConfigWindowHelper.SetTemplateDictionaries(showerType.Form);
                // Merged after SetTemplateDictionaries; in WPF, a later merged dictionary wins
                // when keys collide.
                var dictionaryWindowUri = new Uri("pack://application:,,,"
                        + "/BrinoNo.Revit.SmartViews" +
                        ";component"
                        + "\\Mark\\SmartViewsSetup\\View\\SmartViewsSetupTabTemplates.xaml", UriKind.RelativeOrAbsolute);
                var resourceDictionary = new ResourceDictionary() { Source = dictionaryWindowUri };
                showerType.Form.Resources.MergedDictionaries.Add(resourceDictionary);


                // The manager must exist before GetCurentConfigVM and BindCurrentConfig, which
                // read its current configuration.
                var newManager = new SheetConfigManager(showerType.Form, uiApp, _configNameToOpen, windowIcon);
                showerType.ConfigManager = newManager;
                showerType.Form.DocHolder = new BrinoNo.ElementExtentions.DocumentContainer(uiApp);


                showerType.HideTreeView();

                var configVM = newManager.GetCurentConfigVM();
                showerType.Form.BindCurrentConfig(configVM);
                showerType.Form.Width = 1350;
                showerType.Form.Height = 820;
                showerType.Form.HelpUrl = AppDomainUtils.ConfigAppDomain.GetHelpUrl("");
                showerType.Form.Title = title;
                // With the tree hidden, picking an entry in listBox moves the tab control to index
                // 2, the third tab.
                showerType.Form.listBox.SelectionChanged += (sender, args) =>
                {
                    try
                    {
                        // Any exception from switching tabs is ignored, so a selection change
                        // never fails in this handler.
                        showerType.Form.tc.SelectedIndex = 2;
                    }
                    catch
                    {
                        
                    }
                };
                var settingsFileName = "SheetConfiguration.xml";
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(showerType.Form, settingsFileName, true);
                return showerType.Form.ShowDialog();

            }
            catch(Exception e)
            {
                ExceptionHandler.Show(e);
                // The flag is cleared after a failure, and the method falls through to return
                // null.
                showerType.WasAlreadyOpened = false;

            }
            return null;
        }
    }

}
