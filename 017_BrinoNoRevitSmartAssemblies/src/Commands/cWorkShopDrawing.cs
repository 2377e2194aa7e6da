using System;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;
using BrinoNo.CommonControls.UI.TreeConfiguration;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Forms;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using BrinoNo.Utilities;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// The workshop drawing configuration: the dimensioning settings of the smart assemblies, edited
    /// in the settings tree and kept, on OK, in the folder of the dimensioning configurations.
    /// </summary>
    public class cWorkShopDrawing : SmartAssembliesCommand
    {
        private const string SettingsFileName = "SmartAssemblies.xml";

        private BitmapImage _icon;

        public Result Start(UIApplication uiApp, Action toolSetupInjection, Bitmap icon)
        {
            _icon = icon == null ? null : ImageUtils.ToBitmapImage(icon);
            return Start(uiApp, toolSetupInjection);
        }

        public override Result Start(UIApplication uiApp)
        {
            var file = Path.Combine(SmartAssembliesCache.GetDimensioningConfigsPath(), SettingsFileName);
            var settings = ApplicationData.DeserializeXmlFromPath(typeof(SmartAssembliesSettingsVM), file, true) as SmartAssembliesSettingsVM ?? new SmartAssembliesSettingsVM();
            if (ShowSettingsTree(settings, _icon) != true)
            {
                return Result.Cancelled;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            ApplicationData.SerializeXmlWithPath(settings, file);
            SmartAssembliesCache.RefreshDimensioningConfigsCache();
            return Result.Succeeded;
        }

        /// <summary>
        /// Shows the settings in the settings tree window; true when the user accepts them.
        /// </summary>
        internal static bool? ShowSettingsTree(SmartAssembliesSettingsVM settings, BitmapImage icon)
        {
            var window = new TreeConfigMainWindow("5D7E1A42-9C3B-4F86-A0D2-6B8E3C1F7A94", true, icon);
            TreeConfigWindowHelper.SetTemplateDictionaries(window);
            window.BindCurrentConfig(new SmartAssembliesTreeWindowVM(settings));
            return window.ShowDialog();
        }
    }
}
