/*
 * Shows the dimensioning configuration window over one configurations folder, starting at the last
 * used configuration, and on OK stores the chosen name in that folder's app settings. Start sets
 * the shower's static view model factory, reads the last used name, shows the window and saves
 * only when the window returns true.
 */
using System;
using System.Linq;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Application;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingExtensions4D.Classes.Dimensions;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// Shows the dimensioning configuration window on the configurations of the folder, starting
    /// at the one used last, and remembers the one edited as the one the dimensioning tools use.
    /// </summary>
    public class OpenElementConfiguration : ICommandStart
    {
        private readonly BitmapImage _titleImg;
        private readonly string _configurationsPath;

        public OpenElementConfiguration(BitmapImage titleImg, string configurationsPath)
        {
            _titleImg = titleImg;
            _configurationsPath = configurationsPath;
        }

        public Result Start(UIApplication uiApp)
        {
            var itemsProvider = new ItemsProvider(uiApp, _configurationsPath, _configurationsPath, true);
            // The factory is static, so each Start replaces whatever an earlier command set on it.
            FramingAssemblyDimensionConfigurationsShower.GetDimensioningViewModel = () => new MainTreeViewModelProvider(itemsProvider, null, _titleImg, true, true);
            var appSettingsRepository = new ConfigurationFileRepository<AppSettings>(_configurationsPath);
            // Only the first stored settings entry is read; with none, lastUsed is null.
            var lastUsed = appSettingsRepository.Get().FirstOrDefault()?.LastUsedConfigurationName;
            var result = new FramingAssemblyDimensionConfigurationsShower().ShowDimensioningConfigWindow(false, lastUsed, out string chosen, _titleImg);
            // Anything but true, a null result included, cancels without saving.
            if (result != true)
            {
                return Result.Cancelled;
            }
            // The settings are replaced by a fresh entry holding only the chosen name, with the id
            // set to Guid.Empty.
            appSettingsRepository.Save(new AppSettings { Name = "AppSettings", LastUsedConfiguration = Guid.Empty, LastUsedConfigurationName = chosen });
            return Result.Succeeded;
        }
    }
}
