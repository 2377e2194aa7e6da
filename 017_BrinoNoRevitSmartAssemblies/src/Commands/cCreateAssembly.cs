/*
 * Makes one assembly from the current selection. Each element is first checked alone for validity
 * and the default configuration is fetched. The assembly is named after the selection's most
 * common category, and the work happens inside Change. GetDefaultConfiguration and Create are
 * static helpers that cAutoCreateAssembly also uses. Create gives the assembly type a free name
 * based on the configuration and records that configuration on it. It then builds the assembly's
 * views with a dimension callback bound to the caller's transaction.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.CommonControls.UI.TreeConfiguration;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// An assembly of the selected elements, made by the default configuration.
    /// </summary>
    public class cCreateAssembly : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var elements = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
            if (!elements.Any())
            {
                Tell("messageSelectElementsToAssemble");
                return Result.Cancelled;
            }
            // Each element is tested on its own with its own category, and elements without a
            // category pass a null id. A single refusal stops the whole command.
            var refused = elements.Where(x => !AssemblyInstance.AreElementsValidForAssembly(doc, new List<ElementId> { x.Id }, x.Category?.Id)).ToList();
            if (refused.Any())
            {
                // The refused elements are listed by integer id, for example "1234, 5678".
                Tell("messageElementsCannotBeAssembled", string.Join(", ", refused.Select(x => x.Id.IntegerValue)));
                return Result.Failed;
            }
            var configuration = GetDefaultConfiguration(doc);
            if (configuration == null)
            {
                return Result.Cancelled;
            }
            // With three walls and two floors selected, walls wins. On a tie the group met first
            // in selection order wins, because OrderByDescending keeps the input order among
            // equals.
            var namingCategoryId = elements.GroupBy(x => x.Category.Id).OrderByDescending(x => x.Count()).First().Key;
            return Change(doc, "CreateAssemblies", transaction =>
            {
                Create(doc, elements, namingCategoryId, configuration, transaction);
                return Result.Succeeded;
            });
        }

        /// <summary>
        /// The configuration new assemblies are made by; when there is none the user is told so.
        /// </summary>
        internal static DefaultWorkShopmanager GetDefaultConfiguration(Document doc)
        {
            // Callers receive null and cancel. The user has already been told here.
            var configuration = AssemblyViewConfigRepository.GetRepository(doc).GetDefaultConfiguration();
            if (configuration == null)
            {
                Tell("messageNoAssemblyConfiguration", AssemblyViewConfigRepository.GetPath());
            }
            return configuration;
        }

        /// <summary>
        /// An assembly of the elements named after the configuration, which it keeps and which
        /// makes its views.
        /// </summary>
        internal static AssemblyInstance Create(Document doc, List<Element> elements, ElementId namingCategoryId, DefaultWorkShopmanager configuration, Transaction transaction)
        {
            // The names are gathered before the new assembly exists, so its own default type name
            // is not among them.
            var taken = new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().Select(x => x.AssemblyTypeName).ToList();
            var assembly = AssemblyInstance.Create(doc, elements.Select(x => x.Id).ToList(), namingCategoryId);
            // GetNonExestingName derives a name from the configuration name that is not among the
            // taken names.
            assembly.AssemblyTypeName = TreeConfigurationSelectionViewModel.GetNonExestingName(configuration.ConfigurationName, taken);
            // Wrapped in a one-item list because SetConfiguration takes a list.
            SetConfiguration(new List<AssemblyInstance> { assembly }, configuration.ConfigurationName);
            // The name and configuration are set first, and only then is the manager created. Its
            // callback uses every dimensioning configuration and the current transaction.
            new SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager(new UIDocument(doc), assembly, configuration,
                SmartAssembliesAssemblyManager.GenerateCreateDimensionsCallBack(SmartAssembliesCache.GetAllDimensioningConfigsFull(doc), transaction, doc)).Create();
            return assembly;
        }
    }
}
