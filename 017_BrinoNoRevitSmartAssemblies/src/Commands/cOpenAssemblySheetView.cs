/*
 * Switches the active view to the sheet of the first selected assembly's type and reports when
 * that type has no sheet.
 */
using System.Linq;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// Makes the sheet of the selected assembly's type the active view.
    /// </summary>
    public class cOpenAssemblySheetView : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            // Only the first selected assembly is used. Any other selected assemblies are ignored.
            var assembly = GetSelectedAssemblies(uiApp.ActiveUIDocument).FirstOrDefault();
            if (assembly == null)
            {
                return Result.Cancelled;
            }
            var sheet = UpdateAssembly.GetAssemblySheet(assembly);
            if (sheet == null)
            {
                // The message names the assembly type. This counts as Failed rather than
                // Cancelled.
                Tell("messageAssemblyHasNoSheet", assembly.AssemblyTypeName);
                return Result.Failed;
            }
            // Setting ActiveView opens the sheet in the user interface.
            uiApp.ActiveUIDocument.ActiveView = sheet;
            return Result.Succeeded;
        }
    }
}
