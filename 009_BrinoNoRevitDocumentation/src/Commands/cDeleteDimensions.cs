/*
 * Revit command that runs the FramingDimensioning DeleteDimensions start through Core and returns
 * Core's Result. The nested start first initialises SmartDimensions with the application and the
 * common tool folder path. It then creates and runs the plugin start and returns that Result
 * unchanged.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.WPFStyles;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;

namespace BrinoNo.Revit.Documentation.Commands
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    class cDeleteDimensions : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            DeleteDimensions deleteDimensions = new DeleteDimensions();
            Core.Core core = new Core.Core(commandData.Application, deleteDimensions);
            core.Start();
            return core.Result;
        }

        private class DeleteDimensions : ICommandStart
        {
            public Result Start(UIApplication uiApp)
            {
                // Initialisation comes before the plugin start on every run; nothing is kept
                // between runs in this class.
                string commonToolPath = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
                SmartDimensionsCompositeRoot.InitSmartDimensions(uiApp, commonToolPath);

                // Fully qualified because, inside the nested DeleteDimensions class, that simple
                // name would resolve to the nested class itself.
                BrinoNo.Revit.FramingDimensioning.Plugin.Starts.DeleteDimensions Dim = new BrinoNo.Revit.FramingDimensioning.Plugin.Starts.DeleteDimensions();
                return Dim.Start(uiApp);
            }
        }

    }
}
