/*
 * Builds the parameter-based filter choices offered for structural framing and column elements.
 * The candidate elements are narrowed by a composite filter that requires the structural material
 * filter and can optionally add a distinct filter first.
 */
using System.Collections.Generic;
using BrinoNo.BimCore.Filtering;
using BrinoNo.BimCore.Services.ElementFilterProviders;
using BrinoNo.Common.Filtering.Implementations;
using BrinoNo.Common.Filtering.Implementations.Filters.ElementFilters;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.ElementFiltering
{
    public class FramingAvailableFiltersCollector
    {
        public static List<IFilterBy<Element, Parameter, object>> CollectFrameElementAvailableFilters(DocumentContainer docH, bool includeDistinctFilter)
        {
            var provider = new AvailableFiltersByParamInfoFromCategoriesProvider(docH,
                new CategoryNotTypeElementsFilterProvider(),
                ConstructCncWoodBeamsFilter(includeDistinctFilter));
            // Only these two categories are offered.
            return provider.Provide(new List<BuiltInCategory> { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_Columns });
        }
        /// <summary>
        /// Nested as multi-composite, then AND-composite, then the individual filters. When
        /// includeDistinctFilter is true, the distinct filter is added ahead of the material
        /// filter.
        /// </summary>
        public static IFilter<Element> ConstructCncWoodBeamsFilter(bool includeDistinctFilter)
        {
            var materialFilter = GirderSideBeamsProvider.GetStrMaterialFilter();
            var outcomingCompositeFilter = new CompositeElementAndFilter<Element>();
            if (includeDistinctFilter)
            {
                outcomingCompositeFilter.Filters.Add(new DistinctElementFilter());
            }
            outcomingCompositeFilter.Filters.Add(materialFilter);

            var result = new MultiCompositeElementFilter();
            result.Filters.Add(outcomingCompositeFilter);
            return result;
        }
    }
}
