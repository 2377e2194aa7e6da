/*
 * Opens the Smart Views setup window as a modal dialog and prepares what it shows. ShowForm
 * creates the window shower, stores the active document in GLOBAL_SETTINGS.DocumentStatic, and
 * merges the tab template resources. It also installs the dimensioning view-model factory,
 * attaches a SmartViewsSetupConfigurationManager, and fills and binds the current configuration
 * before sizing the window and calling ShowDialog. AssignDimensioningAndViewTemplateValues builds
 * a sorted list of dimensioning configurations plus a None entry and passes it, along with the
 * document's view templates, to a view config. Errors in ShowForm are shown to the user and return
 * null; errors in the assigner are discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using BrinoNo.CommonControls.UI.TreeConfiguration;
using BrinoNo.Repository.Configuration;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using BrinoNo.Revit.SmartViews.Mark.SmartViewsSetup;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.SmartViews.Starts;
using BrinoNo.Utilities;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingExtensions4D.Classes.Dimensions;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using BrinoNo.ElementExtentions;
using Ac.Gui.Forms;
using Ac.Mui;
using BrinoNo.Common.UI;
using BrinoNo.Revit.WPFStyles;
using BrinoNo.Wpf.UI;

namespace BrinoNo.Revit.SmartViews.Mark
{
    public class SmartViewsSetupView : TMainWindow2Shower<SmartViewsSetupTreeWindowVm>
    {
        public SmartViewsSetupView() : base("B6B08A2C-1B28-4F72-875B-40965A8DE128")
        {


        }

        /// <summary>
        /// Returns the ShowDialog result, or null when any step throws.
        /// </summary>
        public static bool? ShowForm(UIApplication uiApp, string caption, BitmapImage customWindowImage = null)
        {
            var w = new BrinoNo.Wpf.UI.WpfStylesHack();
            var w1 = new BrinoNo.Revit.WPFStyles.WpfStylesHack();
        
            // A new shower is built here rather than using an instance of this class; it uses the
            // same GUID string as the constructor.
            var shower = new TMainWindow2Shower<SmartViewsSetupTreeWindowVm>("B6B08A2C-1B28-4F72-875B-40965A8DE128");
       
            try
            {


                shower.Form.Icon = customWindowImage;

                // AssignDimensioningAndViewTemplateValues, called below and from
                // SmartViewsSetupConfigurationVm's constructor, takes its document from this
                // static, so it is set early.
                GLOBAL_SETTINGS.DocumentStatic = uiApp.ActiveUIDocument.Document;


                TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);


                // Merged after the shared template dictionaries; in WPF, later merged dictionaries
                // are searched first, so keys defined here win on conflicts.
                var setupValuesDictionary = new System.Windows.ResourceDictionary() { Source = new Uri("pack://application:,,,/BrinoNo.Revit.SmartViews;component\\Mark\\SmartViewsSetup\\View\\SmartViewsSetupTabTemplates.xaml", System.UriKind.RelativeOrAbsolute) };

                shower.Form.Resources.MergedDictionaries.Add(setupValuesDictionary);


                string pathSmartDimensionsAppSettings = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false);
                
                var itemsProvider = new ItemsProvider(uiApp, pathSmartDimensionsAppSettings, pathSmartDimensionsAppSettings,true);
                // A static factory, so this replaces any previous one for the whole process; each
                // call builds a new provider over the same itemsProvider.
                FramingAssemblyDimensionConfigurationsShower.GetDimensioningViewModel = () => new MainTreeViewModelProvider(itemsProvider, null, null, true, true);

                shower.ConfigManager = new SmartViewsSetupConfigurationManager(shower.Form, uiApp, "",customWindowImage);
               
               
                    

                shower.Form.DocHolder = new DocumentContainer(uiApp);
                shower.HideTreeView();
                
              
                var currentConfig = shower.ConfigManager.GetCurentConfigVM();
                // If the manager had no SmartViewsConfig, SAS is null and this line throws; the
                // catch below then reports it and returns null.
                currentConfig.SAS.ConfigManager.PathSmartDimensionsAppSettings = pathSmartDimensionsAppSettings;

              
     


                // Refills the choice lists for the bound configuration after the settings path has
                // been stored on its config manager.
                AssignDimensioningAndViewTemplateValues((currentConfig.SAS.Model as SmartViewsWorkShopmanager).SmartViewsConfig);





              
                shower.Form.BindCurrentConfig(currentConfig);

           

                shower.Form.Width = 1460;
                shower.Form.Height = 650;
                shower.Form.HelpUrl = AppDomainUtils.ConfigAppDomain.GetHelpUrl("");
               
                shower.Form.Title = caption;


                // Any selection change in the list switches the tab control to index 2; an
                // exception from that switch is ignored so selection still works.
                shower.Form.listBox.SelectionChanged += delegate(object sender, System.Windows.Controls.SelectionChangedEventArgs args)
                    {
                        try
                        {
                            shower.Form.tc.SelectedIndex = 2;
                        }
                        catch
                        {
                            // ignored
                        }
                    };


            
               
                const string configName = "SmartViewsConfig.xml";

                // Window settings are stored in SmartViewsConfig.xml and are bound after the
                // default size has been set.
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(shower.Form, configName,true);
              
       
            
                var ret= shower.Form.ShowDialog();

       
                return ret;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(ex);
                shower.WasAlreadyOpened = false;
                return null;
            }

        }

        public static void AssignDimensioningAndViewTemplateValues(IViewConfig assemblyViewsConfig)
        {
            // Every exception is swallowed, so if DocumentStatic is null or a repository fails,
            // the config is silently left unfilled.
            try
            {

              
                Document doc = GLOBAL_SETTINGS.DocumentStatic;
                List<GuidAndName> allViewTemplatesBothPlanAndSectionViewsList = new List<GuidAndName>();

                // For example, a document using imperial display units sets the global prefix to
                // "Imperial"; any other unit system gives "Metric".
                if (doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                {
                    GLOBAL_PARAMETERS.CONF_PREFIX = "Imperial";
                }
                else
                {
                    GLOBAL_PARAMETERS.CONF_PREFIX = "Metric";
                }
                var pathSmartDimensionsAppSettings = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(true);
                var repository = new SmartDimensionConfigurationRepository(pathSmartDimensionsAppSettings, doc);


                // The None entry uses the id "-1" so it cannot match a real configuration id.
                allViewTemplatesBothPlanAndSectionViewsList.Add(new GuidAndName("-1", Localization.GetString("globalListItemNone", "-- None --")));
      
                allViewTemplatesBothPlanAndSectionViewsList.AddRange(repository.Get().Select(x => new GuidAndName(x.ID.ToString(), x.Name)));

                // Sorting includes the None entry, so its position depends on its localized name.
                allViewTemplatesBothPlanAndSectionViewsList = allViewTemplatesBothPlanAndSectionViewsList.OrderBy(x => x.Name).ToList();

                //SmartTag
                TaggingRepository.SetTaggingConfigPath(doc);


       
                // The tagging config path set above is in place before this call.
                assemblyViewsConfig.SetAllDimensioningAndTaggingTemplates(allViewTemplatesBothPlanAndSectionViewsList);


                assemblyViewsConfig.SetAllViewTemplates(doc);


            }



            catch (Exception)
            {
            }



        }

    }
}
