/*
 * Builds the sorted list of view models for views that carry Excel link settings.
 * CollectAllViewAndSettings asks the drafting provider and then the legend provider for view and
 * settings pairs against the container's current document, and drops pairs with no settings.
 * Provide then wraps each pair with a state from DefineState, which compares the stored Excel path
 * and timestamp with the file on disk. Finally it orders the result by view name.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.Excel2R.UI.ViewModel.Update;
using BrinoNo.Utilities;
using BrinoNo.Utilities.Comparers;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.Excel2R.Providers.Views
{
    public class ViewAndSettingsViewModelsProvider : IProvider<List<ViewAndSettingsViewModel>>
    {
        /// <summary>
        /// The document is read from this container on every Provide call, so the result reflects
        /// whichever document it holds at that moment.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// Filled from the constructor parameter viewsAndSettingsProvider; its entries come first
        /// in the merged list.
        /// </summary>
        private IValueProvider<Document, List<ViewAndSettings>> _draftingViewsAndSettingsProvider;
        private IValueProvider<Document, List<ViewAndSettings>> _legendViewsAndSettingsProvider;

        public ViewAndSettingsViewModelsProvider(DocumentContainer docH, 
            IValueProvider<Document, List<ViewAndSettings>> viewsAndSettingsProvider,
            IValueProvider<Document, List<ViewAndSettings>> legendViewsAndSettingsProvider)
        {
            _docH = docH;
            _draftingViewsAndSettingsProvider = viewsAndSettingsProvider;
            _legendViewsAndSettingsProvider = legendViewsAndSettingsProvider;
        }

        public List<ViewAndSettingsViewModel> Provide()
        {
            List<ViewAndSettingsViewModel> viewAndSettingsViewModels = new List<ViewAndSettingsViewModel>();
            var viewAndSettingses = CollectAllViewAndSettings();

            // When neither provider yields usable entries, an empty list is sorted and returned.
            if (!CollectionUtils.IsNullOrEmptyIList(viewAndSettingses))
            {
                foreach (var viewAndSettings in viewAndSettingses)
                {
                    viewAndSettingsViewModels.Add(new ViewAndSettingsViewModel
                    {
                        ViewAndSettings = viewAndSettings,
                        ViewState = DefineState(viewAndSettings)
                    });
                }
            }

            // OrderBy is a stable sort, so entries with equal names keep their
            // drafting-then-legend order.
            viewAndSettingsViewModels = viewAndSettingsViewModels.OrderBy(x => x.ViewAndSettings.Name,
                new AlphanumComparatorFast<string>(false)).ToList();

            return viewAndSettingsViewModels;
        }

        /// <summary>
        /// A missing file is checked first and wins over a changed one. The timestamp test is exact
        /// inequality, so a file one second older or newer than the stored DateModified both give
        /// FileModified. Settings is never null here because CollectAllViewAndSettings removed such
        /// entries.
        /// </summary>
        private ViewState DefineState(ViewAndSettings v)
        {
            if (!InputOutputUtilities.FileExists(v.Settings.ExcelFileName))
            {
                return ViewState.FileNotFound;
            }

            var lastWriteTime = InputOutputUtilities.GetLastWriteTime(v.Settings.ExcelFileName);
            if (lastWriteTime != v.Settings.DateModified)
            {
                return ViewState.FileModified;
            }

            return ViewState.Ok;
        }

        private List<ViewAndSettings> CollectAllViewAndSettings()
        {
            List<ViewAndSettings> viewAndSettingsList = new List<ViewAndSettings>();

            var viewAndSettingsDrafting = _draftingViewsAndSettingsProvider.Provide(_docH.Doc);
            // RemoveAll edits the provider's own list in place; the null-conditional call
            // tolerates a provider returning null.
            viewAndSettingsDrafting?.RemoveAll(x => x.Settings == null);

            if (!CollectionUtils.IsNullOrEmptyIList(viewAndSettingsDrafting))
            {
                viewAndSettingsList.AddRange(viewAndSettingsDrafting);
            }

            var viewAndSettingsLegend = _legendViewsAndSettingsProvider.Provide(_docH.Doc);
            viewAndSettingsLegend?.RemoveAll(x => x.Settings == null);

            if (!CollectionUtils.IsNullOrEmptyIList(viewAndSettingsLegend))
            {
                viewAndSettingsList.AddRange(viewAndSettingsLegend);
            }

            return viewAndSettingsList;
        }
    }
}
