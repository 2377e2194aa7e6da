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
    }
}
