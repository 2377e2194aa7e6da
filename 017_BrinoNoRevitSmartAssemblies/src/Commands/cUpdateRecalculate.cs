using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.SmartAssemblies;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// Makes the views of the selected assemblies' types anew by their configurations.
    /// </summary>
    public class cUpdateRecalculate : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var assemblies = GetSelectedAssemblies(uiApp.ActiveUIDocument);
            if (!assemblies.Any())
            {
                return Result.Cancelled;
            }
            return Change(doc, "RecalculateAssemblies", transaction => Rebuild(doc, assemblies, transaction));
        }

        /// <summary>
        /// For each type of the assemblies: deletes the views of its instances, and the views left
        /// without their element, then makes the views its main instance's configuration sets out
        /// on the main instance (the one that had views, else the first).
        /// </summary>
        internal static Result Rebuild(Document doc, List<AssemblyInstance> assemblies, Transaction transaction)
        {
            var purger = new DetailViewMakeshiftAssemblyPurger(doc);
            foreach (var type in assemblies.GroupBy(x => x.AssemblyTypeName))
            {
                var all = FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfSameType(type.First());
                var main = FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(all);
                var instanceConfiguration = AssemblyInfo.GetInstanceConfiguration(main);
                var configuration = instanceConfiguration?.Configuration ?? new DetailViewBatchUpdater(doc).GetAssemblyConfigurationFromRepository(main);
                if (configuration == null)
                {
                    continue;
                }
                all.ForEach(purger.PurgeFreeViewsOfHostAndOtherViewsWithoutHost);
                new SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager(new UIDocument(doc), new MainAssemblyBase(main, all.Where(x => x.Id != main.Id).ToList()), configuration,
                    SmartAssembliesAssemblyManager.GenerateCreateDimensionsCallBack(instanceConfiguration?.DimensionConfigurations ?? SmartAssembliesCache.GetAllDimensioningConfigsFull(doc), transaction, doc)).Update();
            }
            return Result.Succeeded;
        }
    }
}
