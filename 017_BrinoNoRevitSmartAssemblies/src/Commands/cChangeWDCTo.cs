/*
 * Lets the user pick one stored configuration by name and makes it the default for new assemblies.
 * Inside Change it then gives that configuration to every assembly of the selected assemblies'
 * types and rebuilds their views with cUpdateRecalculate.Rebuild.
 */
using System.Linq;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// The selected assemblies' types are made by the configuration the user chooses, which new
    /// assemblies are made by too, and their views are made anew.
    /// </summary>
    public class cChangeWDCTo : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var assemblies = GetSelectedAssemblies(uiApp.ActiveUIDocument);
            // With nothing selected, the command cancels without a message.
            if (!assemblies.Any())
            {
                return Result.Cancelled;
            }
            var repository = AssemblyViewConfigRepository.GetRepository(doc);
            var names = repository.GetConfigurations().Select(x => x.ConfigurationName).ToList();
            if (!names.Any())
            {
                // The message names the folder where configurations are expected.
                Tell("messageNoAssemblyConfiguration", AssemblyViewConfigRepository.GetPath());
                return Result.Cancelled;
            }
            // A closed dialog, or a selection that is not a string, gives null and cancels.
            var chosen = Ask("ChangeConfiguration", names)?.comboBoxValues.SelectedItem as string;
            if (chosen == null)
            {
                return Result.Cancelled;
            }
            // The default is set before Change, outside its transaction.
            repository.SetDefaultConfiguration(chosen);
            return Change(doc, "ChangeConfiguration", transaction =>
            {
                // GetAllOfTheirTypes widens the set from the selected assemblies to every instance
                // of their types.
                SetConfiguration(GetAllOfTheirTypes(assemblies), chosen);
                return cUpdateRecalculate.Rebuild(doc, assemblies, transaction);
            });
        }
    }
}
