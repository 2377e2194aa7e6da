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
