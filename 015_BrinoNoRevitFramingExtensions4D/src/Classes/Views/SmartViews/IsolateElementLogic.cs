/*
 * Hides the model elements in a view other than the given ones, when the smart view configuration
 * asks for isolation. The ids to keep go into a set, then a collector limited to the view and to
 * model categories gathers the rest, and all of them are hidden in one call.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Views.SmartViews
{
    public static class IsolateElementLogic
    {
        /// <summary>
        /// When the configuration isolates, hides every model element the view shows but the
        /// given ones; needs an open transaction.
        /// </summary>
        public static void DoIsolationLogic(View view, SmartViewConfig config, List<Element> elements)
        {
            // An empty element list returns here too; without this check, every model element the
            // view shows would be hidden.
            if (config == null || !config.IsolateElement || elements == null || elements.Count == 0)
            {
                return;
            }
            // Each collected element is checked against this set.
            var kept = new HashSet<ElementId>(elements.Select(x => x.Id));
            var others = new FilteredElementCollector(view.Document, view.Id)
                .WherePasses(FilteredElementCollectorUtils.ModelCategoriesMultiFilter(view.Document))
                .Where(x => !kept.Contains(x.Id)).Select(x => x.Id).ToList();
            if (others.Count > 0)
            {
                view.HideElements(others);
            }
        }
    }
}
