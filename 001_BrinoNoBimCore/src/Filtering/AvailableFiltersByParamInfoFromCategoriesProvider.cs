/*
 * Finds the host document's non-type elements of the given categories, keeps those the optional
 * element predicate accepts, and turns the parameters of these elements and of their types into
 * filter line choices. The element query is lazy: it runs inside ParamInfosByElementsProvider,
 * whose descriptors then go to AvailableFiltersByParamInfoProvider.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.BimCore.Services.ElementFilterProviders;
using BrinoNo.BimCore.Services.Parameters;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.ElementExtentions;

namespace BrinoNo.BimCore.Filtering
{
    /// <summary>
    /// One filter line choice for each parameter that the document's elements of the categories
    /// which pass the filter (and their types) have.
    /// </summary>
    public class AvailableFiltersByParamInfoFromCategoriesProvider
    {
        private readonly DocumentContainer _docH;
        private readonly CategoryNotTypeElementsFilterProvider _categoryFilterProvider;
        private readonly IFilter<Element> _elementFilter;

        public AvailableFiltersByParamInfoFromCategoriesProvider(DocumentContainer docH, CategoryNotTypeElementsFilterProvider categoryFilterProvider, IFilter<Element> elementFilter)
        {
            _docH = docH;
            _categoryFilterProvider = categoryFilterProvider;
            _elementFilter = elementFilter;
        }

        public List<IFilterBy<Element, Parameter, object>> Provide(List<BuiltInCategory> categories)
        {
            // Only _docH.Doc is searched, and each element is wrapped without a link instance. A
            // null _elementFilter lets every collected element through.
            var elements = new FilteredElementCollector(_docH.Doc).WherePasses(_categoryFilterProvider.Provide(categories))
                .Where(x => _elementFilter == null || _elementFilter.Belongs(x)).Select(x => (IBimElement)new ElementAndDocInstance(x));
            var parameters = new ParamInfosByElementsProvider(_docH).Provide(elements);
            // The choices come back as a new list, so the caller may change it freely.
            return new AvailableFiltersByParamInfoProvider(_docH).Provide(parameters).ToList();
        }
    }
}
