/*
 * Narrows the list an inner document-to-elements provider returns by a multi-composition filter,
 * keeping the inner order. A null inner result becomes an empty list. With no filter the inner
 * list is returned as is. Otherwise Reset runs once per call before any Belongs check, and null
 * entries are dropped.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Common.ValueProviders.Implementations.Elements
{
    /// <summary>
    /// The elements of the inner provider that the filter lets through, in the inner order.
    /// </summary>
    public class ElementsProviderWithFiler : IValueProvider<Document, List<Element>>
    {
        private IValueProvider<Document, List<Element>> _elementsProvider;
        private IMultiCompositionFilter<Element> _filter;

        public ElementsProviderWithFiler(IValueProvider<Document, List<Element>> elementsProvider, IMultiCompositionFilter<Element> filter)
        {
            _elementsProvider = elementsProvider;
            _filter = filter;
        }

        public List<Element> Provide(Document doc)
        {
            var elements = _elementsProvider.Provide(doc) ?? new List<Element>();
            if (_filter == null)
            {
                // The inner provider's own list, not a copy, so changes the caller makes reach it.
                return elements;
            }
            // Runs before the first Belongs of each Provide call.
            _filter.Reset();
            // Null entries are skipped before Belongs sees them.
            return elements.Where(x => x != null && _filter.Belongs(x)).ToList();
        }
    }
}
