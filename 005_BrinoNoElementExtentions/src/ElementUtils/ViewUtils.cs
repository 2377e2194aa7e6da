using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class ViewUtils
    {
        /// <summary>
        /// A copy of the view with the elements drawn in it.
        /// </summary>
        public static View DuplicateWithDetailing(View view)
        {
            return view.Document.GetElement(view.Duplicate(ViewDuplicateOption.WithDetailing)) as View;
        }

        public static void HideElements(View view, ICollection<ElementId> elementIds)
        {
            view.HideElements(elementIds);
        }

        /// <summary>
        /// Puts the view on the sheet in a viewport centred at the point.
        /// </summary>
        public static Viewport AddView(ViewSheet sheet, View view, UV point)
        {
            return Viewport.Create(sheet.Document, sheet.Id, view.Id, new XYZ(point.U, point.V, 0));
        }

        public static List<View> GetViewsOnSheet(ViewSheet sheet) => GetViewsOnSheet(sheet, ViewType.Undefined, null);

        /// <summary>
        /// The views of the sheet's viewports: of the given type (any for Undefined), leaving out
        /// the types of typeFilter.
        /// </summary>
        public static List<View> GetViewsOnSheet(ViewSheet sheet, ViewType type, List<ViewType> typeFilter)
        {
            return new FilteredElementCollector(sheet.Document, sheet.Id).OfClass(typeof(Viewport)).Cast<Viewport>()
                .Select(v => sheet.Document.GetElement(v.ViewId) as View)
                .Where(v => v != null && (type == ViewType.Undefined || v.ViewType == type) && (typeFilter == null || !typeFilter.Contains(v.ViewType)))
                .ToList();
        }

        public static ViewSheet NewViewSheet(Document document, ElementId titleBlockTypeId)
        {
            return ViewSheet.Create(document, titleBlockTypeId);
        }

        /// <summary>
        /// A new plan of the family cut at the level, with the name given.
        /// </summary>
        public static ViewPlan NewViewPlan(Document document, string name, Level level, ViewFamily viewFamily)
        {
            ViewFamilyType type = new FilteredElementCollector(document).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .First(t => t.ViewFamily == viewFamily);
            ViewPlan plan = ViewPlan.Create(document, type.Id, level.Id);
            plan.Name = name;
            return plan;
        }

        public static void UnHideElements(View view, List<Element> elements)
        {
            List<ElementId> ids = elements.Where(e => e != null && view.IsElementHidden(e.Id)).Select(e => e.Id).ToList();
            if (ids.Count > 0) view.UnhideElements(ids);
        }

        /// <summary>
        /// A callout is drawn in a parent view, which it names.
        /// </summary>
        public static bool IsViewCallout(this View view)
        {
            return !string.IsNullOrEmpty(view?.get_Parameter(BuiltInParameter.SECTION_PARENT_VIEW_NAME)?.AsString());
        }

        /// <summary>
        /// The viewer Revit draws for the view, such as a section's marker; null for a view without one.
        /// </summary>
        public static Element GetViewer(this View view)
        {
            return view.GetDependentElements(new ElementCategoryFilter(BuiltInCategory.OST_Viewers)).Select(view.Document.GetElement).FirstOrDefault();
        }

        /// <summary>
        /// The viewport types of the document: element types of the Viewport family.
        /// </summary>
        public static IEnumerable<Element> GetViewPortTypes(Document doc)
        {
            return GetAllViewportsByElementTypeCategoryName(doc, "Viewport");
        }

        /// <summary>
        /// The element types whose family name is one of the names, such as the localized names
        /// of the Viewport family.
        /// </summary>
        public static IEnumerable<Element> GetAllViewportsByElementTypeCategoryName(Document doc, params string[] familyNames)
        {
            return new FilteredElementCollector(doc).WhereElementIsElementType().Cast<ElementType>()
                .Where(x => familyNames.Contains(x.FamilyName)).Cast<Element>().ToList();
        }
    }
}
