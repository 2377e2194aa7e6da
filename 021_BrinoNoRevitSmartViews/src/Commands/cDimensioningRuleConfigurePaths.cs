/*
 * Revit external command built like the path-configuration command, but with the
 * OpenDimensionignRuleConfigurationFileLocation start. Core does the shared environment setup
 * before handing the UI application to that start, and its Result is returned unchanged.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.SmartViews.Core;
using BrinoNo.Revit.SmartViews.Starts;

namespace BrinoNo.Revit.SmartViews.Commands
{
    [Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    internal class cDimensioningRuleConfigurePaths : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            var module = new OpenDimensionignRuleConfigurationFileLocation();
            Core.Core core = new Core.Core(commandData.Application, module);
            core.Start();
            return core.Result;
        }
    }
}
