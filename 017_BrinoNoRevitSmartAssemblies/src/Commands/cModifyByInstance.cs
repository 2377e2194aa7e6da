using System.Linq;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// The selected assemblies' types get a configuration of their own, kept on their instances,
    /// made from the configuration they are made by; a later change of that one leaves them alone.
    /// </summary>
    public class cModifyByInstance : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var assemblies = GetSelectedAssemblies(uiApp.ActiveUIDocument);
            if (!assemblies.Any())
            {
                return Result.Cancelled;
            }
            return Change(doc, "ModifySDCByInstance", transaction =>
            {
                foreach (var type in GetAllOfTheirTypes(assemblies).GroupBy(x => x.AssemblyTypeName))
                {
                    var info = GetWithInstanceConfiguration(type.First());
                    if (info == null)
                    {
                        return Result.Failed;
                    }
                    type.ToList().ForEach(info.PersistOn);
                }
                return Result.Succeeded;
            });
        }
    }
}
