using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using System.IO;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Providers
{
    /// <summary>
    /// Where the dimensioning configurations and the window's settings are kept; with the unit
    /// prefix, the configurations are in the folder of the document's unit system.
    /// </summary>
    public class ItemsProvider
    {
        public ItemsProvider(UIApplication uiApp, string configurationsPath, string appSettingsPath, bool addUnitPrefix)
        {
            ConfigurationsPath = addUnitPrefix
                ? Path.Combine(configurationsPath, uiApp.ActiveUIDocument.Document.DisplayUnitSystem == DisplayUnit.IMPERIAL ? "Imperial" : "Metric")
                : configurationsPath;
            AppSettingsPath = appSettingsPath;
        }

        public string ConfigurationsPath { get; }

        public string AppSettingsPath { get; }

        public ConfigurationFileRepository<ElementMeasureRule> Provide()
        {
            return new ConfigurationFileRepository<ElementMeasureRule>(ConfigurationsPath);
        }
    }
}
