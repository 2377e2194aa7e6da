/*
 * Collects the elements of the held document that pass the Revit ElementFilter, then keeps only
 * those the item filter accepts, or all of them when that filter is null. The result is built into
 * a list on each Provide call, so enumerating it later does not run Belongs again.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;

namespace BrinoNo.Common.ValueProviders.Implementations.ElementValues
{
    /// <summary>
    /// Lists the document's elements that pass the Revit element filter and then the item filter.
    /// </summary>
    public class ElementsProviderByElementFilerProvider : IProvider<IEnumerable<Element>>
    {
        private readonly DocumentContainer _docH;
        private readonly ElementFilter _elementFilter;
        /// <summary>
        /// Optional second stage; null means every element the collector returns is kept.
        /// </summary>
        private readonly IFilter<Element> _filter;

        public ElementsProviderByElementFilerProvider(DocumentContainer docH, ElementFilter elementFilter, IFilter<Element> filter)
        {
            _docH = docH;
            _elementFilter = elementFilter;
            _filter = filter;
        }

        public IEnumerable<Element> Provide()
        {
            // The collector sees the whole document, not one view.
            return new FilteredElementCollector(_docH.Doc).WherePasses(_elementFilter).ToElements()
                .Where(e => _filter == null || _filter.Belongs(e)).ToList();
        }
    }
}
