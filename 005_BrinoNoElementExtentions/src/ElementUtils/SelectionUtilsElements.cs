using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.ElementUtils
{
    public static partial class SelectionUtils
    {
        /// <summary>
        /// Selects the elements; without replace they are added to the current selection.
        /// </summary>
        public static void SelectElements(UIDocument uiDoc, List<Element> elements, bool replace)
        {
            SelectElements(uiDoc, (elements ?? new List<Element>()).Where(e => e != null).Select(e => e.Id).ToList(), replace);
        }
    }
}
