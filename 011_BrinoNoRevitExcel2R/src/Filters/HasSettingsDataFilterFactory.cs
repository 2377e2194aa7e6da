/*
 * Factory that builds a one-branch filter tree: a HasSettingsDataFilter using the factory's
 * settings provider, placed in an AND composite, which is placed in a multi-composite. Each
 * Construct call creates new filter objects, but they all receive the provider instance held at
 * that moment. Reassigning ViewSettingsProvider therefore affects only later Construct calls, not
 * filters already built.
 */
using BrinoNo.Common.Filtering.Implementations;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Repository.Data.Factory.Interfaces;
using BrinoNo.Revit.Excel2R.Persistance;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Excel2R.Filters
{
    public class HasSettingsDataFilterFactory : IFactory<IMultiCompositionFilter<Element>>
    {
        public IValueProvider<Element, SettingsData> ViewSettingsProvider { get; set; }

        public HasSettingsDataFilterFactory(IValueProvider<Element, SettingsData> viewSettingsProvider)
        {
            ViewSettingsProvider = viewSettingsProvider;
        }

        public IMultiCompositionFilter<Element> Construct()
        {
            IFilter<Element> filter1 = new HasSettingsDataFilter(ViewSettingsProvider);
           

            ICompositionFilter<Element> compositeFilter1 = new CompositeElementAndFilter<Element>();
            compositeFilter1.Filters.Add(filter1);
          

            IMultiCompositionFilter<Element> multiFilter = new MultiCompositeElementFilter();
            multiFilter.Filters.Add(compositeFilter1);

            return multiFilter;
        }
    }
}
