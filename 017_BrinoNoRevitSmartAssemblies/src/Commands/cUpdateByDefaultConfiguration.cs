using System.Linq;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// The selected assemblies' types are made by the default configuration, instead of their own,
    /// and their views are made anew.
    /// </summary>
    public class cUpdateByDefaultConfiguration : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var assemblies = GetSelectedAssemblies(uiApp.ActiveUIDocument);
            if (!assemblies.Any())
            {
                return Result.Cancelled;
            }
            var configuration = cCreateAssembly.GetDefaultConfiguration(doc);
            if (configuration == null)
            {
                return Result.Cancelled;
            }
            return Change(doc, "UpdateBySDC", transaction =>
            {
                SetConfiguration(GetAllOfTheirTypes(assemblies), configuration.ConfigurationName);
                return cUpdateRecalculate.Rebuild(doc, assemblies, transaction);
            });
        }
    }
}
