/*
 * Builds the "predefined dimensions" menu page, whose entries are ten actions that each run one
 * dimensioning tool against the current Revit application. The constructor sets the page title and
 * the window icons of several shared dialogs, and reads a first smart-dimensions settings path.
 * CreateTaskActions pairs each handler with a localised label, a tooltip and a pack-URI icon. When
 * a user picks an action, most handlers call SmartDimensionsCompositeRoot.InitSmartDimensions with
 * the common tool folder. They then re-read the settings path into the shared field and start a
 * newly built action object, so every call works from the path current at that moment.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.WPFStyles.Controls;
using System;
using Ac.Mui;
using Ac.Mui.Navigator;
using System.Collections.Generic;
using System.Text;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.Documentation.Commands;
using BrinoNo.Revit.FramingDimensioning.Plugin.Actions;
using Autodesk.Revit.UI.Selection;
using BrinoNo.Revit.SmartViews.Starts;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using System.Windows.Media.Imaging;

namespace BrinoNo.Revit.Documentation.UI.ViewModels
{
    public class PredefinedDimensionsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        /// <summary>
        /// Injected at construction and used only by DimensionElementsInView and
        /// DimensionSelectedElements, which call it before initialisation.
        /// </summary>
        private FramingSettingsPathsInjector _framingSettingsPathsInjectorCLT;
        /// <summary>
        /// Holds the settings path handed to the action objects; the constructor sets it, and most
        /// handlers overwrite it after InitSmartDimensions, but the two delete handlers and
        /// DimensionElementsConfiguration neither read nor change it.
        /// </summary>
        private string _smartDimensionsConfigurationPath;

        public string Title { get; set; }
        /// <summary>
        /// Static, so one flag is shared by every instance and reflects whichever constructor or
        /// Dispose ran last; it starts true, so Disposed reports true before any instance has been
        /// built.
        /// </summary>
        private static bool _disposed = true;
        public static bool Disposed => _disposed;

        /// <summary>
        /// Releases nothing; it only flips the shared flag back to true.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
        }

        public PredefinedDimensionsViewModel(FramingSettingsPathsInjector framingSettingsPathsInjectorCLT)
        {
            _framingSettingsPathsInjectorCLT = framingSettingsPathsInjectorCLT;

            // Line breaks are stripped from the localised title so it shows on one line, e.g.
            // "A\r\nB" becomes "AB" with no space inserted; only the exact "\r\n" pair is removed.
            Title = Localization.GetString("cPredefinedDimensionsMainView").Replace("\r\n", "");

            _disposed = false;

            //load window icon
            var docx16Image = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.WPFStyles;component/Images/docx16.png", UriKind.RelativeOrAbsolute));
            // The icon is assigned through type names, not through an instance held here, so it
            // applies to those dialogs wherever they are shown after this constructor has run.
            MessageView.GetValueView.WindowIcon = docx16Image;

            // The same docx16 image is supplied in three forms: as a pack-URI BitmapImage above,
            // as the raw resource here, and as that resource converted by ImageUtils.ToBitmapImage
            // for the next view.
            ConfigurationSettingsMainView.WindowIcon = BrinoNo.Revit.Documentation.Properties.Resources.docx16;
            var docx16BitmapImage = BrinoNo.Utilities.ImageUtils.ToBitmapImage(BrinoNo.Revit.Documentation.Properties.Resources.docx16);
            ConfigurationSelectionMainView.WindowIcon = docx16BitmapImage;

            // Initial value only; every handler that passes a path refreshes it first, so this
            // read matters only until the first such action runs.
            _smartDimensionsConfigurationPath = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false);
            }

        /// <summary>
        /// Iterator method: nothing is built until the menu enumerates it, and the yield order is
        /// the order of the entries. Each entry passes its handler, a localised header, a group
        /// string, a tooltip reusing the header key plus a "…Tooltip" key, an icon URI and a size
        /// string that matches the 32 or 16 suffix of the icon file name.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            yield return new TaskAction(DimensionElementsInView, Localization.GetString("DimensionElementsInView"), "0", new CustomTooltip(Localization.GetString("DimensionElementsInView"), Localization.GetString("DimensionElementsInViewTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/3PredefinedDimensions/1._Dimension_Elements_in_View32.png", "32");

            yield return new TaskAction(DimensionElementsConfiguration, Localization.GetString("DimensionElementsConfiguration"), "0", new CustomTooltip(Localization.GetString("DimensionElementsConfiguration"), Localization.GetString("DimensionElementsConfigurationTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/3PredefinedDimensions/2._Dimension_Elements_Configuration32.png", "32");

            yield return new TaskAction(UpdateDimensionsInView, Localization.GetString("UpdateDimensionsInView"), "0", new CustomTooltip(Localization.GetString("UpdateDimensionsInView"), Localization.GetString("UpdateDimensionsInViewTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/3PredefinedDimensions/3._Update_Dimensions_In_View16.png", "16");

            yield return new TaskAction(DeleteDimensionsInView, Localization.GetString("DeleteDimensionsInView"), "0", new CustomTooltip(Localization.GetString("DeleteDimensionsInView"), Localization.GetString("DeleteDimensionsInViewTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/3PredefinedDimensions/4._Delete_Dimensions_in_View16.png", "16");

            yield return new TaskAction(ModifyDimensions, Localization.GetString("ModifyDimensions"), "0", new CustomTooltip(Localization.GetString("ModifyDimensions"), Localization.GetString("ModifyDimensionsTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/3PredefinedDimensions/5._Modify_Dimensions16.png", "16");

            yield return new TaskAction(DimensionSelectedElements, Localization.GetString("DimensionSelectedElements"), "0", new CustomTooltip(Localization.GetString("DimensionSelectedElements"), Localization.GetString("DimensionSelectedElementsTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/3PredefinedDimensions/6._Dimension_Selected_Elements32.png", "32");

            yield return new TaskAction(UpdateDimensions, Localization.GetString("UpdateDimensions"), "0", new CustomTooltip(Localization.GetString("UpdateDimensions"), Localization.GetString("UpdateDimensionsTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/3PredefinedDimensions/7._Update_Dimensions16.png", "16");

            yield return new TaskAction(DeleteDimensions, Localization.GetString("DeleteDimensions"), "0", new CustomTooltip(Localization.GetString("DeleteDimensions"), Localization.GetString("DeleteDimensionsTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/3PredefinedDimensions/8._Delete_Dimensions16.png", "16");
            
            // The last two entries pass "1" as the group string, where the eight before them pass
            // "0".
            yield return new TaskAction(DimensionElement, Localization.GetString("DimensionElement"), "1", new CustomTooltip(Localization.GetString("DimensionElement"), Localization.GetString("DimensionElementTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/3PredefinedDimensions/9._Dimension_Elements32.png", "32");
            
            yield return new TaskAction(DimensionsConfiguration, Localization.GetString("DimensionsConfiguration"), "1", new CustomTooltip(Localization.GetString("DimensionsConfiguration"), Localization.GetString("DimensionsConfigurationTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/3PredefinedDimensions/10._Dimension_Configuration16.png", "16");
        }

        /// <summary>
        /// Runs the injector, then InitSmartDimensions, then re-reads the path, then starts the
        /// tool. This keeps the injector's settings in place before initialisation and passes the
        /// refreshed path to the view model.
        /// </summary>
        private void DimensionElementsInView(UIApplication uiApp)
        {
            _framingSettingsPathsInjectorCLT.SetSmartDimensionsToolSettingsPath();

            var pathToAppDataFolder = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
            // Re-initialised on every click with the caller's UIApplication rather than once in
            // the constructor; every handler except DimensionElementsConfiguration repeats this.
            SmartDimensionsCompositeRoot.InitSmartDimensions(uiApp, pathToAppDataFolder);

            // Read after initialisation, so the value handed on is the one current at click time,
            // not the constructor's.
            _smartDimensionsConfigurationPath = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false);

            // A new view model is created per call and no reference is kept, so nothing carries
            // over between runs.
            new SmartDimensionsAsyncMainViewVM(_smartDimensionsConfigurationPath).DimensionElementsInView(uiApp);
        }

        private void DimensionElementsConfiguration(UIApplication uiApp)
        {
            // The only handler that skips InitSmartDimensions and takes no settings path.
            new cDimensionElementsConfiguration().Start(uiApp);
        }

        /// <summary>
        /// Same init, refresh and start sequence as the other path-based handlers, passing the
        /// refreshed path into UpdateDimensionsInView's constructor.
        /// </summary>
        private void UpdateDimensionsInView(UIApplication uiApp)
        {
            var pathToAppDataFolder = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
            SmartDimensionsCompositeRoot.InitSmartDimensions(uiApp, pathToAppDataFolder);

            _smartDimensionsConfigurationPath = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false);

            var updateDimensionsInView = new UpdateDimensionsInView(_smartDimensionsConfigurationPath);
            updateDimensionsInView.Start(uiApp);
        }

        /// <summary>
        /// Initialises but neither refreshes nor passes the settings path; DeleteDimensions below
        /// follows the same pattern.
        /// </summary>
        private void DeleteDimensionsInView(UIApplication uiApp)
        {
            var pathToAppDataFolder = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
            SmartDimensionsCompositeRoot.InitSmartDimensions(uiApp, pathToAppDataFolder);

            var deleteDimensionsInView = new DeleteDimensionsInView();
            deleteDimensionsInView.Start(uiApp);
        }

        private void ModifyDimensions(UIApplication uiApp)
        {
            var pathToAppDataFolder = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
            SmartDimensionsCompositeRoot.InitSmartDimensions(uiApp, pathToAppDataFolder);

            _smartDimensionsConfigurationPath = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false);

            var modifyDimensions = new ModifyDimensions(_smartDimensionsConfigurationPath);
            modifyDimensions.Start(uiApp);
        }

        /// <summary>
        /// Mirrors DimensionElementsInView step for step, including the injector call, and differs
        /// only in calling DimensionSelectedElements.
        /// </summary>
        private void DimensionSelectedElements(UIApplication uiApp)
        {
            _framingSettingsPathsInjectorCLT.SetSmartDimensionsToolSettingsPath();

            var pathToAppDataFolder = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
            SmartDimensionsCompositeRoot.InitSmartDimensions(uiApp, pathToAppDataFolder);

            _smartDimensionsConfigurationPath = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false);

            new SmartDimensionsAsyncMainViewVM(_smartDimensionsConfigurationPath).DimensionSelectedElements(uiApp);
        }

        /// <summary>
        /// Unlike UpdateDimensionsInView, this handler builds UpdateDimensions, with the same
        /// refreshed path.
        /// </summary>
        private void UpdateDimensions(UIApplication uiApp)
        {
            var pathToAppDataFolder = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
            SmartDimensionsCompositeRoot.InitSmartDimensions(uiApp, pathToAppDataFolder);

            _smartDimensionsConfigurationPath = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false);

            var updateDimensions = new UpdateDimensions(_smartDimensionsConfigurationPath);
            updateDimensions.Start(uiApp);
        }

        private void DeleteDimensions(UIApplication uiApp)
        {
            var pathToAppDataFolder = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
            SmartDimensionsCompositeRoot.InitSmartDimensions(uiApp, pathToAppDataFolder);

            var deleteDimensions = new DeleteDimensions();
            deleteDimensions.Start(uiApp);
        }

        /// <summary>
        /// Does not call the injector, unlike the two dimensioning handlers that use
        /// SmartDimensionsAsyncMainViewVM.
        /// </summary>
        private void DimensionElement(UIApplication uiApp)
        {
            var pathToAppDataFolder = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
            SmartDimensionsCompositeRoot.InitSmartDimensions(uiApp, pathToAppDataFolder);

            _smartDimensionsConfigurationPath = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false);

            var dimensionElement = new DimensionElement(_smartDimensionsConfigurationPath);
            dimensionElement.Start(uiApp);
        }

        /// <summary>
        /// Builds the icon anew on each call from the same pack URI the constructor uses. It passes
        /// that icon together with the refreshed path to OpenElementConfiguration.
        /// </summary>
        private void DimensionsConfiguration(UIApplication uiApp)
        {
            var pathToAppDataFolder = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
            SmartDimensionsCompositeRoot.InitSmartDimensions(uiApp, pathToAppDataFolder);

            _smartDimensionsConfigurationPath = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false);

            //create window Icon
            var docx16Image = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.WPFStyles;component/Images/docx16.png", UriKind.RelativeOrAbsolute));

            var openElementConfiguration = new OpenElementConfiguration(docx16Image, _smartDimensionsConfigurationPath);
            openElementConfiguration.Start(uiApp);
        }
    }
}
