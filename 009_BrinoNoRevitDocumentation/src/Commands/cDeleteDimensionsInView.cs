/*
 * Revit command that runs the FramingDimensioning DeleteDimensionsInView start through Core,
 * returning Core's Result. Its nested start follows the same order as the whole-model delete
 * command. SmartDimensions is initialised first with the application and the common tool folder
 * path. The plugin start then runs and its Result is passed back unchanged.
 */
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;
using BrinoNo.Revit.WPFStyles;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;

namespace BrinoNo.Revit.Documentation.Commands
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    class cDeleteDimensionsInView : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            DeleteDimensionsInView deleteDimensionsInView = new DeleteDimensionsInView();
            Core.Core core = new Core.Core(commandData.Application, deleteDimensionsInView);
            core.Start();
            return core.Result;
        }

        private class DeleteDimensionsInView : ICommandStart
        {
            public Result Start(UIApplication uiApp)
            {
                // Both steps run on every invocation; no path or initialisation state is kept in
                // this class between runs.
                string commonToolPath = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
                SmartDimensionsCompositeRoot.InitSmartDimensions(uiApp, commonToolPath);

                // Fully qualified since the nested class shares the name DeleteDimensionsInView
                // and would otherwise shadow the plugin type.
                BrinoNo.Revit.FramingDimensioning.Plugin.Starts.DeleteDimensionsInView Dim = new BrinoNo.Revit.FramingDimensioning.Plugin.Starts.DeleteDimensionsInView();
                return Dim.Start(uiApp);
            }
        }

    }
}
