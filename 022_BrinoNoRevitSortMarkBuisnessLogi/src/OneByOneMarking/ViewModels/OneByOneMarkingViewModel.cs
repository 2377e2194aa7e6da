/*
 * Drives the one-by-one marking window. The constructor keeps the document, first element,
 * category, executor and marker, chooses a current setup and fills MarkedElements. Changing
 * CurrentConfig or finishing StartMarking refills that list from the marked-element provider.
 * StartMarkingCommand does not mark directly: it queues StartMarking through the executor's
 * external event, so the transaction opens inside Revit's API context.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Common.Excecutors.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.CommonControls.UI.DialogService;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils.PersistanceUtils;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Services;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.ViewModels
{
    /// <summary>
    /// The one-by-one marking window: the chosen setup, the elements marked with it, and marking
    /// started from the window, which runs in Revit's context through the executor.
    /// </summary>
    public class OneByOneMarkingViewModel : ViewModelBase
    {
        private readonly DocumentContainer _docH;
        /// <summary>
        /// This field is not readonly because StartMarking clears it after the first run, so the
        /// element picked at the start is passed to the marker once only.
        /// </summary>
        private Element _firstElement;
        private readonly Category _category;
        private readonly IExecutor<System.Action> _executor;
        /// <summary>
        /// Maps a setup to the rows of the list. It holds the markedElementViewModelsProvider
        /// argument.
        /// </summary>
        private readonly IValueProvider<SMConfig, IEnumerable<MarkedElementViewModel>> _markedElementsProvider;
        private readonly OneByOneElementMarker _marker;
        private SMConfigAndLastNumberVM _currentConfig;

        public OneByOneMarkingViewModel(DocumentContainer docH, Element firstElement, Category category, IExecutor<System.Action> executor,
            IProvider<GeneralElementSchema<SMOneByOneElementNumber>> elementNumberSchemaProvider, SMConfigAndLastNumberVM currentConfig,
            List<SMConfigAndLastNumberVM> availableConfigs, IProvider<IEnumerable<Element>> markedElementsProvider,
            IValueProvider<SMConfig, IEnumerable<MarkedElementViewModel>> markedElementViewModelsProvider, OneByOneElementMarker marker,
            IMessageDialogService messageDialogService)
        {
            _docH = docH;
            _firstElement = firstElement;
            _category = category;
            _executor = executor;
            _markedElementsProvider = markedElementViewModelsProvider;
            _marker = marker;
            AvailableConfigs = availableConfigs;
            // Falls back to the first offered setup. With a null or empty list, CurrentConfig
            // stays null, the command's CanExecute is false and the list stays empty.
            _currentConfig = currentConfig ?? availableConfigs?.FirstOrDefault();
            // CanExecute checks CurrentConfig each time WPF queries it. The action goes to the
            // executor instead of running inside the button click.
            StartMarkingCommand = new RelayCommand(o => _executor.ExecuteWithExternalEvent(StartMarking), o => CurrentConfig != null);
            RefreshMarkedElements();
        }

        public List<SMConfigAndLastNumberVM> AvailableConfigs { get; }

        public SMConfigAndLastNumberVM CurrentConfig
        {
            get => _currentConfig;
            set
            {
                // SetProperty returns false for the same value, so reselecting the current setup
                // does not reload the list.
                if (SetProperty(ref _currentConfig, value)) RefreshMarkedElements();
            }
        }

        public ObservableCollection<MarkedElementViewModel> MarkedElements { get; } = new ObservableCollection<MarkedElementViewModel>();

        public RelayCommand StartMarkingCommand { get; }

        /// <summary>
        /// Marks the element picked at the start, the first time only, then one picked element after
        /// another, in one transaction that is kept when something was marked.
        /// </summary>
        public void StartMarking()
        {
            using (var transaction = new Transaction(_docH.Doc, Localization.GetString("cSortElementsByMarkOneByOne")))
            {
                transaction.Start();
                // The marker gets the first element, or null on later runs, and reports whether
                // anything was marked.
                bool marked = _marker.StartMarking(CurrentConfig.Config, _category, _firstElement, null);
                _firstElement = null;
                // The transaction is committed only when something was marked. Otherwise the
                // rollback discards it, so the document is left unchanged.
                if (marked) transaction.Commit();
                else transaction.RollBack();
            }
            // This runs after the transaction is disposed, so the list reflects the committed or
            // rolled-back state.
            RefreshMarkedElements();
        }

        private void RefreshMarkedElements()
        {
            // The list is cleared before the null check, so a null setup leaves an empty list
            // rather than the previous setup's rows.
            MarkedElements.Clear();
            if (CurrentConfig == null) return;
            foreach (MarkedElementViewModel vm in _markedElementsProvider.Provide(CurrentConfig.Config))
                MarkedElements.Add(vm);
        }
    }
}
