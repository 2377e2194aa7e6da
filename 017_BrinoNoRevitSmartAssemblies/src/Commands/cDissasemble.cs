/*
 * Disassembles each selected assembly inside one Change, removing the free views tied to each
 * assembly just before it is disassembled.
 */
using System.Linq;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// Disassembles the selected assemblies; the views made for them are deleted.
    /// </summary>
    public class cDissasemble : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var assemblies = GetSelectedAssemblies(uiApp.ActiveUIDocument);
            if (!assemblies.Any())
            {
                return Result.Cancelled;
            }
            return Change(doc, "Disassemble", transaction =>
            {
                foreach (var assembly in assemblies)
                {
                    // This must run before Disassemble, because the purger is handed the assembly
                    // itself while it is still whole.
                    DetailViewMakeshiftAssemblyPurger.PurgeFreeViewsOfHost(assembly);
                    assembly.Disassemble();
                }
                // An empty selection never reaches this point, because it cancels earlier.
                return Result.Succeeded;
            });
        }
    }
}
