/*
 * A Revit command that lets the user choose where configuration files live and then loads or
 * creates the configuration file location from that choice. Execute runs the nested
 * ConfigureCLTPaths through Core.Core and returns its Result.
 */
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.Documentation.Properties;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Media;
using BrinoNo.Utilities;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.Documentation.Menu
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  class cConfigurationFilesLocation : IExternalCommand
  {
    /// <summary>
    /// Implements ICommandStart so it can be handed to Core.Core in the same way as the panel start
    /// objects.
    /// </summary>
    private class ConfigureCLTPaths : ICommandStart
    {
      public Result Start(UIApplication uiApp)
      {
        string defaultTextboxTitle = Ac.Mui.Localization.GetString("cConfigurationFilesLocation");
        string defaultGroupboxHeader = Ac.Mui.Localization.GetString("cConfigurePathsGroupboxHeader");
        ImageSource imageSource = ImageUtils.BitmapToImageSource(Resources.docx16);
        // Shows the path dialog with a localized title, a group header and the document icon.
        ConfigurationRepositoryPathUtils.ConfigurePath(defaultTextboxTitle, defaultGroupboxHeader, imageSource, true);

        string root = FramingConfigurationPathConfigUtils.GetPathSettings();
        // The stored root is published before the configuration file location is loaded or created
        // on the next line.
        ConfigAppDomain.SetValue("ApplicationData_ConfigsRootPath", root);

        Core.Core.LoadOrCreateConfigurationsFileLocation();

        return Result.Succeeded;
      }
    }

    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      Core.Core coreAutomation = new Core.Core(commandData.Application, new ConfigureCLTPaths());
      coreAutomation.Start();
      return coreAutomation.Result;
    }
  }
}
