using System.Linq;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// Makes the views of the selected assemblies that their configurations set out and are
    /// missing.
    /// </summary>
    public class cUpdateAssembly : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var assemblies = GetSelectedAssemblies(uiApp.ActiveUIDocument);
            if (!assemblies.Any())
            {
                return Result.Cancelled;
            }
            return Change(doc, "UpdateAssemblies", transaction => UpdateViews(doc, assemblies, transaction));
        }
    }
}
