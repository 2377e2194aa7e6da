/*
 * Factory that builds the same three-level shape as the settings-data factory, but around an
 * IsLegendViewFilter: one filter in one AND composite inside one multi-composite. It needs no
 * dependencies, and each Construct call returns new filter objects.
 */
using BrinoNo.Common.Filtering.Implementations;
using BrinoNo.Common.Filtering.Implementations.Filters.ElementFilters;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Repository.Data.Factory.Interfaces;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Excel2R.Filters
{
    public class IsLegendViewFilterFactory : IFactory<IMultiCompositionFilter<Element>>
    {
        public IMultiCompositionFilter<Element> Construct()
        {
            IFilter<Element> filter1 = new IsLegendViewFilter();


            ICompositionFilter<Element> compositeFilter1 = new CompositeElementAndFilter<Element>();
            compositeFilter1.Filters.Add(filter1);

            IMultiCompositionFilter<Element> multiFilter = new MultiCompositeElementFilter();
            multiFilter.Filters.Add(compositeFilter1);

            return multiFilter;
        }
    }
}
