using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Extentions.BIDGUI.ElementViewController;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using BrinoNo.Revit.SmartAssemblies.Commands;

namespace BrinoNo.Revit.SmartAssemblies.ShowAssembliesManager
{
    /// <summary>
    /// What the assemblies manager shows: the main instances of the selected assemblies' types (of
    /// all types when none is selected), with or without the other instances, selected; or the
    /// selected assemblies isolated in the active view.
    /// </summary>
    public static class WindowShowAssembliesLogic
    {
        public static void ShowMainAssembly_Task(UIDocument uidoc)
        {
            SelectionUtils.SelectElements(uidoc, GetTypes(uidoc).Select(FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews).Select(x => x.Id).ToList(), true);
        }

        public static void ShowMainAndSecondaryAssembly_Task(UIDocument uidoc)
        {
            SelectionUtils.SelectElements(uidoc, GetTypes(uidoc).SelectMany(x => x).Select(x => x.Id).ToList(), true);
        }

        /// <summary>
        /// Hides in the active view all but the selected assemblies and their members; the element
        /// view control, made when there is none, then shows the hidden elements again.
        /// </summary>
        public static void IsolateSelectedAssemblies_Task(UIDocument uidoc, ref ElementViewControl elementViewControl)
        {
            elementViewControl = elementViewControl ?? new ElementViewControl(uidoc.Application);
            if (elementViewControl.UnhideOnIsolate)
            {
                elementViewControl.UnhideHiddenElementsWithTask();
            }
            var doc = uidoc.Document;
            var view = uidoc.ActiveView;
            var assemblies = SmartAssembliesCommand.SelectedAssemblies(uidoc);
            if (!assemblies.Any())
            {
                return;
            }
            var shown = new HashSet<ElementId>(assemblies.SelectMany(x => x.GetMemberIds()).Concat(assemblies.Select(x => x.Id)));
            var hidden = new FilteredElementCollector(doc, view.Id).WhereElementIsNotElementType()
                .Where(x => !shown.Contains(x.Id) && x.CanBeHidden(view) && !x.IsHidden(view)).Select(x => x.Id).ToList();
            if (!hidden.Any())
            {
                return;
            }
            using (var transaction = new Transaction(doc, Ac.Mui.Localization.GetString("IsolateSelectedAssemblies")))
            {
                transaction.Start();
                view.HideElements(hidden);
                transaction.Commit();
            }
            elementViewControl.UnhideCategoriesOnly = false;
        }

        /// <summary>
        /// The instances of the selected assemblies' types, by type; of all types when none is
        /// selected.
        /// </summary>
        private static List<List<AssemblyInstance>> GetTypes(UIDocument uidoc)
        {
            var assemblies = SmartAssembliesCommand.SelectedAssemblies(uidoc);
            if (!assemblies.Any())
            {
                assemblies = new FilteredElementCollector(uidoc.Document).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().ToList();
            }
            return assemblies.GroupBy(x => x.AssemblyTypeName).Select(x => FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfSameType(x.First())).ToList();
        }
    }
}
