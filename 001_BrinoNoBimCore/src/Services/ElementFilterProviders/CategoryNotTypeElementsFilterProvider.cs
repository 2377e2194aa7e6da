using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.BimCore.Services.ElementFilterProviders
{
    /// <summary>
    /// Makes the filter for the elements (not the element types) of the given categories; inverted
    /// takes the elements of every other category, and an additional filter narrows the result.
    /// </summary>
    public class CategoryNotTypeElementsFilterProvider : IValueProvider<IEnumerable<BuiltInCategory>, ElementFilter>
    {
        private bool _inverted;
        private ElementFilter _additionalFilter;

        public CategoryNotTypeElementsFilterProvider(bool inverted = false, ElementFilter additionalFilter = null)
        {
            _inverted = inverted;
            _additionalFilter = additionalFilter;
        }

        public ElementFilter Provide(IEnumerable<BuiltInCategory> categories)
        {
            var filters = new List<ElementFilter>
            {
                new ElementMulticategoryFilter((categories ?? Enumerable.Empty<BuiltInCategory>()).ToList(), _inverted),
                new ElementIsElementTypeFilter(true)
            };
            if (_additionalFilter != null)
                filters.Add(_additionalFilter);
            return new LogicalAndFilter(filters);
        }
    }
}
