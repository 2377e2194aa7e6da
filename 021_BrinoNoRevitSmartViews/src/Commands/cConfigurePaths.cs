/*
 * Revit external command for configuring configuration-file locations. It wraps an
 * OpenConfigurationFileLocation start in Core, runs it and returns Core's result, which stays
 * Failed if the protected start never runs the module.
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
    internal class cConfigurePaths : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            var module = new OpenConfigurationFileLocation();
            Core.Core core = new Core.Core(commandData.Application, module);
            core.Start();
            return core.Result;
        }
    }
}
