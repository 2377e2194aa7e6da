using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using BrinoNo.BimCore.Models.BimElement;

namespace BrinoNo.BimCore.Utils
{
    public static class SelectionUtils
    {
        /// <summary>
        /// The selected elements that a manager can show: valid elements with a category that are
        /// not element types, in selection order. Empty when nothing usable is selected.
        /// </summary>
        public static IEnumerable<IBimElement> GetValidSelectedElements(UIDocument uiDoc)
        {
            var result = new List<IBimElement>();
            var doc = uiDoc?.Document;
            if (doc == null)
                return result;
            foreach (var id in uiDoc.Selection.GetElementIds())
            {
                var e = doc.GetElement(id);
                if (e == null || !e.IsValidObject || e.Category == null || e is ElementType)
                    continue;
                result.Add(new ElementAndDocInstance(e));
            }
            return result;
        }
    }
}
