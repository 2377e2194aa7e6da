using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.SmartDimensions.Common.Filters
{
    /// <summary>
    /// Selection filter that allows only elements from a fixed list, given either as elements or as
    /// ids.
    /// </summary>
    public class PredefinedElementFilter : ISelectionFilter
    {
        private List<Element> _allowedElements;
        private List<ElementId> _allowedElementsIds;

        public PredefinedElementFilter(List<Element> allowedElements)
        {
            _allowedElements = allowedElements;
        }

        public PredefinedElementFilter(List<ElementId> allowedElementsIds)
        {
            _allowedElementsIds = allowedElementsIds;
        }

        /// <summary>
        /// Method that Revit will call to ask if an element can be selected
        /// </summary>
        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element.Category != null)
                {
                    if (IsElementAllowed(element))
                    {
                        return true;
                    }


                }
            }
            return false;
        }

        /// <summary>
        /// Elements are compared by id, not by reference. If no list was given, nothing is allowed.
        /// </summary>
        bool IsElementAllowed(Element element)
        {
            if (_allowedElements != null)
            {
                return _allowedElements.Any(x => x.Id == element.Id);
            }
            else if (_allowedElementsIds != null)
            {
                return _allowedElementsIds.Any(x => x == element.Id);
            }
            else return false;
        }



        /// <summary>
        /// Method that Revit will call to ask if a reference can be selected
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            // we don't use this - ignore it
            return false;
        }
    }
}
