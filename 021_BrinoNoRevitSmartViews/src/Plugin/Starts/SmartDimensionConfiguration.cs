using System;
using System.Linq;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Application;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingExtensions4D.Classes.Dimensions;
using BrinoNo.Revit.SmartViews.Starts;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// Shows the dimensioning configuration window on the smart views' dimensioning
    /// configurations, starting at the one used last, and remembers the one edited.
    /// </summary>
    public class SmartDimensionConfiguration : ICommandStart
    {
        private readonly BitmapImage _titleImg;

        public SmartDimensionConfiguration(BitmapImage titleImg = null)
        {
            _titleImg = titleImg;
        }

        public Result Start(UIApplication uiApp)
        {
            var path = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false);
            var itemsProvider = new ItemsProvider(uiApp, path, path, true);
            FramingAssemblyDimensionConfigurationsShower.GetDimensioningViewModel = () => new MainTreeViewModelProvider(itemsProvider, null, _titleImg, true, true);
            var appSettingsRepository = new ConfigurationFileRepository<AppSettings>(path);
            var lastUsed = appSettingsRepository.Get().FirstOrDefault()?.LastUsedConfigurationName;
            var result = new FramingAssemblyDimensionConfigurationsShower().ShowDimensioningConfigWindow(false, lastUsed, out string chosen, _titleImg);
            if (result != true)
            {
                return Result.Cancelled;
            }
            appSettingsRepository.Save(new AppSettings { Name = "AppSettings", LastUsedConfiguration = Guid.Empty, LastUsedConfigurationName = chosen });
            return Result.Succeeded;
        }
    }
}
