/*
 * Runs one element query per document, using a filter built once from the category list. The
 * matches from all documents are returned together in a single list, each element wrapped on its
 * own.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;

namespace BrinoNo.BimCore.Services.ElementProviders
{
    /// <summary>
    /// Collects the elements of the categories from every given document, through the element
    /// filter that the filter provider makes for those categories.
    /// </summary>
    public class ElementsProviderByCategories : IIBimElementsByCategoriesProvider
    {
        private IEnumerable<DocumentInfo> _documentInfos;
        private IValueProvider<IEnumerable<BuiltInCategory>, ElementFilter> _filterProvider;

        public ElementsProviderByCategories(IEnumerable<DocumentInfo> documentInfos,
            IValueProvider<IEnumerable<BuiltInCategory>, ElementFilter> filterProvider)
        {
            _documentInfos = documentInfos;
            _filterProvider = filterProvider;
        }

        public IEnumerable<IBimElement> Provide(IEnumerable<BuiltInCategory> categories)
        {
            var result = new List<IBimElement>();
            // A null document list, null categories or an empty category list give an empty list,
            // and no filter is built.
            if (_documentInfos == null || categories == null || !categories.Any())
                return result;

            var filter = _filterProvider?.Provide(categories);
            foreach (var docInfo in _documentInfos)
            {
                if (docInfo?.Doc == null)
                    continue;
                var collector = new FilteredElementCollector(docInfo.Doc);
                // If there is no filter provider, or it returns null, only the category test
                // applies, so element types of those categories are included too.
                collector = collector.WherePasses(filter ?? new ElementMulticategoryFilter(categories.ToList()));
                // Elements are wrapped without a link instance, so each one's UGUID is its bare
                // UniqueId.
                result.AddRange(collector.Select(e => new ElementAndDocInstance(e)));
            }
            return result;
        }
    }
}
