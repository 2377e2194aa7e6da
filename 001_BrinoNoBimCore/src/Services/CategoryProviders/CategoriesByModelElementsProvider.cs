/*
 * Scans each project document of the container for non-type elements and records every category
 * that has at least one element passing both the native element filter and the managed predicate.
 * Categories are keyed by integer id, so a category present in several documents appears once.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;

namespace BrinoNo.BimCore.Services.CategoryProviders
{
    /// <summary>
    /// The categories that have at least one element (not an element type) in the project
    /// documents, optionally counting only the elements that pass the element filter and the
    /// element predicate.
    /// </summary>
    public class CategoriesByModelElementsProvider : IProvider<IEnumerable<Category>>
    {
        private DocumentContainer _docH;
        private ElementFilter _elementFilter;
        private IFilter<Element> _elementPredicate;

        public CategoriesByModelElementsProvider(DocumentContainer docH,
            ElementFilter elementFilter = null,
            IFilter<Element> elementPredicate = null)
        {
            _docH = docH;
            _elementFilter = elementFilter;
            _elementPredicate = elementPredicate;
        }

        public IEnumerable<Category> Provide()
        {
            var result = new Dictionary<int, Category>();
            // With no container or no document list the result is an empty list.
            var docInfos = _docH?.CurrentProjectDocumentInfos;
            if (docInfos == null)
                return result.Values.ToList();

            foreach (var docInfo in docInfos)
            {
                if (docInfo?.Doc == null)
                    continue;
                var collector = new FilteredElementCollector(docInfo.Doc).WhereElementIsNotElementType();
                // The ElementFilter is applied inside the collector. The predicate is applied
                // afterwards, to each element in managed code.
                if (_elementFilter != null)
                    collector = collector.WherePasses(_elementFilter);
                foreach (var e in collector)
                {
                    var cat = e.Category;
                    // A category already found is not tested again, so the predicate only runs on
                    // elements of categories that are still missing. Example: with walls in two
                    // documents, the kept Category object comes from the first passing wall met.
                    if (cat == null || result.ContainsKey(cat.Id.IntegerValue))
                        continue;
                    if (_elementPredicate != null && !_elementPredicate.Belongs(e))
                        continue;
                    result.Add(cat.Id.IntegerValue, cat);
                }
            }
            return result.Values.ToList();
        }
    }
}
