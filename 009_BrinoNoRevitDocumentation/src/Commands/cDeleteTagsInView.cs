/*
 * Revit command that runs the SmartTags QuickMenu DeleteTagsInView start through Core and returns
 * Core's Result. The nested start prepares SmartTags for the application first. It then runs the
 * QuickMenu start and returns its Result.
 */
using BrinoNo.Revit.Documentation.Core;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;
using BrinoNo.Revit.WPFStyles;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.SmartTags;
using BrinoNo.Revit.SmartTags.QuickMenu;

namespace BrinoNo.Revit.Documentation.Commands
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    class cDeleteTagsInView : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            DeleteTagsInView deleteTagsInView = new DeleteTagsInView();
            Core.Core core = new Core.Core(commandData.Application, deleteTagsInView);
            core.Start();
            return core.Result;
        } 

        private class DeleteTagsInView : ICommandStart
        {
            public Result Start(UIApplication uiApp)
            {
                // The second argument is null here, whereas the dimension delete commands give
                // their initialiser the common tool folder path.
                SmartTagsInitializer.PrepareSmartTags(uiApp, null);

                // Fully qualified because the nested DeleteTagsInView class would otherwise shadow
                // the QuickMenu type of the same name.
                BrinoNo.Revit.SmartTags.QuickMenu.DeleteTagsInView TagDelete = new BrinoNo.Revit.SmartTags.QuickMenu.DeleteTagsInView();
                return TagDelete.Start(uiApp);
            }
        }
    }
}
