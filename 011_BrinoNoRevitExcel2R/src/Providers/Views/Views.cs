/*
 * Three factories assemble the same provider chain with different inputs. Each chain collects
 * elements of a given type, filters them, casts them to View, and pairs each view with its
 * settings data through ViewsAndSettingsProvider. The chains differ only in the element type and
 * filter: drafting views with settings data, all drafting views with EmptyFilter, and views
 * passing the legend filter. Each Construct call builds new provider instances, so no state is
 * shared between chains.
 */
using System.Collections.Generic;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Repository.Data.Factory.Interfaces;
using BrinoNo.Revit.Excel2R.Filters;
using BrinoNo.Revit.Excel2R.UI.ViewModel.Update;
using BrinoNo.Utilities;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Excel2R.Providers.ViewsPersistance;
using BrinoNo.Common.Filtering.Interfaces;
using Autodesk.Revit.DB;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.Excel2R.Persistance;
using BrinoNo.Common.ValueProviders.Implementations.Elements;
using BrinoNo.Common.ValueProviders.Implementations.ElementValues;
using BrinoNo.Common.Filtering.Implementations.Filters;

namespace BrinoNo.Revit.Excel2R.Providers.Views
{
    public class DraftingViewsProviderProviderFactory : IFactory<IValueProvider<Document, List<ViewAndSettings>>>
    {
        public IValueProvider<Document, List<ViewAndSettings>> Construct()
        {
            // The same settings provider instance drives both the filter and the final pairing, so
            // filtering and pairing read settings the same way.
            IValueProvider<Element, SettingsData> settingsDataProvider
                = new BrinoNo.Revit.Excel2R.Providers.ViewsPersistance.SettingsDataProvider();
            IMultiCompositionFilter<Element> hasExcel2RevitInfoFilter
                = new HasSettingsDataFilterFactory(settingsDataProvider).Construct();

            // Collection starts from ViewDrafting elements only.
            IValueProvider<Document, List<Element>> viewElementsProvider
                = new ElementsProviderOfType(typeof(ViewDrafting));

            IValueProvider<Document, List<Element>> elementTableProvider
                = new ElementsProviderWithFiler(viewElementsProvider, hasExcel2RevitInfoFilter);

            // The cast step turns the filtered Element list into the View list that
            // ViewsAndSettingsProvider expects.
            IValueProvider<Document, List<View>> elementTableViewProvider
                = new ElementProviderWithCast<View>(elementTableProvider);

            return new ViewsAndSettingsProvider(elementTableViewProvider, settingsDataProvider);
        }
    }

    /// <summary>
    /// Pairs are built for drafting views that may lack settings data, so consumers must handle a
    /// null Settings.
    /// </summary>
    public class AllDraftingViewsProviderProviderFactory : IFactory<IValueProvider<Document, List<ViewAndSettings>>>
    {
        public IValueProvider<Document, List<ViewAndSettings>> Construct()
        {
            IValueProvider<Element, SettingsData> settingsDataProvider
                = new BrinoNo.Revit.Excel2R.Providers.ViewsPersistance.SettingsDataProvider();
            

            IValueProvider<Document, List<Element>> viewElementsProvider
                = new ElementsProviderOfType(typeof(ViewDrafting));

            // EmptyFilter takes the place of the settings-data filter used by the first factory.
            IValueProvider<Document, List<Element>> elementTableProvider
                = new ElementsProviderWithFiler(viewElementsProvider, new EmptyFilter<Element>());

            IValueProvider<Document, List<View>> elementTableViewProvider
                = new ElementProviderWithCast<View>(elementTableProvider);

            return new ViewsAndSettingsProvider(elementTableViewProvider, settingsDataProvider);
        }
    }


    public class LegendsViewsProviderProviderFactory : IFactory<IValueProvider<Document, 
        List<ViewAndSettings>>>
    {
        public IValueProvider<Document, List<ViewAndSettings>> Construct()
        {
            IValueProvider<Element, SettingsData> settingsDataProvider
                = new BrinoNo.Revit.Excel2R.Providers.ViewsPersistance.SettingsDataProvider();
            // Despite its name, this variable holds the filter from IsLegendViewFilterFactory, not
            // the settings-data filter.
            IMultiCompositionFilter<Element> hasExcel2RevitInfoFilter
                = new IsLegendViewFilterFactory().Construct();

            // Starts from the base View type, so every view kind is collected and the legend
            // filter narrows the list.
            IValueProvider<Document, List<Element>> viewElementsProvider
                = new ElementsProviderOfType(typeof(View));

            IValueProvider<Document, List<Element>> elementTableProvider
                = new ElementsProviderWithFiler(viewElementsProvider, hasExcel2RevitInfoFilter);

            IValueProvider<Document, List<View>> elementTableViewProvider
                = new ElementProviderWithCast<View>(elementTableProvider);

            return new ViewsAndSettingsProvider(elementTableViewProvider, settingsDataProvider);
        }
    }
}
