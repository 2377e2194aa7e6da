/*
 * Revit pick filter that lets the user choose whole elements of one category one at a time. It
 * skips elements already picked and any that the composition filter rejects.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using BrinoNo.Common.Filtering.Interfaces;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.Selection.Filters
{
    public class SelectionFilterForMarkingOneByOne : ISelectionFilter
    {
        private ICompositionFilter<Element> _filter;
        public int CategoryId { get; set; } = -1;
        /// <summary>
        /// Holds UniqueId strings, and an element whose UniqueId is here is refused. An empty list
        /// excludes nothing, and each check scans the whole list.
        /// </summary>
        public List<string> AlreadySelectedGuids { get; set; } = new List<string>();
        public SelectionFilterForMarkingOneByOne(int categoryId, ICompositionFilter<Element> filter)
        {
            this.CategoryId = categoryId;
            this._filter = filter;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                if (elem?.Category != null
                && elem.Category.Id != ElementId.InvalidElementId
                && elem.Category.Id.IntegerValue == CategoryId
                && AlreadySelectedGuids.All(x => x != elem.UniqueId)
                && _filter.Belongs(elem)
                )
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returning false blocks picking references such as faces or edges.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
