/*
 * Revit command that runs SmartViewsDelete through Core and returns Core's Result. The nested
 * start does no SmartTags or SmartDimensions preparation of its own. It only constructs
 * SmartViewsDelete with false and returns that start's Result.
 */
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.SmartViews.Starts;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;
using BrinoNo.Revit.WPFStyles;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;

namespace BrinoNo.Revit.Documentation.Commands
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    class cDeleteViews : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            DeleteViews deleteViews = new DeleteViews();
            Core.Core core = new Core.Core(commandData.Application, deleteViews);
            core.Start();
            return core.Result;
        } 

        private class DeleteViews : ICommandStart
        {
            public Result Start(UIApplication uiApp)
            {
                // A new SmartViewsDelete is built on each run, and false is the only setting
                // passed to it.
                SmartViewsDelete Vw = new SmartViewsDelete(false);
                return Vw.Start(uiApp);
            }
        }
    }

}
