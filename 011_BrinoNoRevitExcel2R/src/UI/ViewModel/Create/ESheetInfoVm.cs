/*
 * A row view model for one Excel sheet picked for import, letting the user choose whether its
 * table goes into a new drafting view, an existing drafting view or an existing legend view. The
 * constructor takes lists shared by every row, preselects the first entry of each and proposes a
 * default view name. WPF queries the IDataErrorInfo indexer, which re-validates every sibling row
 * through CollectErrors; ProceedErrorCollection stops the change notifications raised there from
 * starting validation again. Errors live in _uiErrors and are also published through the event
 * aggregator. Provide is then called to create or prepare the target view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using BrinoNo.Revit.Excel2R.Models;
using Ac.Mui;
using Prism.Events;
using System.ComponentModel;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using BrinoNo.ElementExtentions;
using BrinoNo.Utilities;
using BrinoNo.Revit.WPFStyles.Base;
using BrinoNo.Common;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Common.Events;
using BrinoNo.ElementUtils;
using BrinoNo.CollectionExtensions;
using BrinoNo.Revit.Excel2R.UI.Events;
namespace BrinoNo.Revit.Excel2R.UI.ViewModel.Create
{
    public class ESheetInfoVm:ViewModelBaseWithUIValidation, IDataErrorInfo
    {
        #region main fields
        /// <summary>
        /// Re-entry guard. While it is false, the indexer returns the stored error without
        /// re-running validation. CollectErrors sets it to false around each OnPropertyChanged it
        /// raises, so the binding's re-query of the indexer does not recurse.
        /// </summary>
        public bool ProceedErrorCollection { get; set; } = true;
        private string _guid = Guid.NewGuid().ToString();
        public string GUID { get => _guid; set => _guid = value; }

        private IEventAggregator _eventAggregator;
        public IEventAggregator EventAggregator { get => _eventAggregator; set => _eventAggregator = value; }


        public DocumentContainer DocH { get; set; }
        public IValueProvider<Document, View> NewDraftingViewProvider { get; private set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;

            set
            {
                SetProperty(ref _isSelected, value);
                // Publishes every assignment, including unchanged values. An instance built with
                // the parameterless constructor has no aggregator, so it publishes nothing.
                _eventAggregator?.GetEvent<ExcelSheetSelected<bool>>().Publish(value);
            }
        }
       
        private ESheetInfo _sheetInfo;
        public ESheetInfo SheetInfo { get => _sheetInfo; set => _sheetInfo = value; }

        /// <summary>
        /// The shared list of all rows, this one included. Validation reads every row in it and
        /// writes errors onto each of them.
        /// </summary>
        List<ESheetInfoVm> _parentList;
        private ViewSource _revitViewSource = ViewSource.NewDrafting;
        public ViewSource RevitViewSource
        {
            get => _revitViewSource;
            set => SetProperty(ref _revitViewSource, value);
        }
        /// <summary>
        /// Holds only NewDrafting until the constructor replaces it with the caller's list.
        /// </summary>
        private List<ViewSource> _tableAvailableViewSources = new List<ViewSource>() {ViewSource.NewDrafting };
        public List<ViewSource> TableAvailableViewSources
        {
            get => _tableAvailableViewSources;
            set => SetProperty(ref _tableAvailableViewSources, value);
        }
        private string _messageEnterName = Localization.GetString("messageEnterDraftingName");
        public string MessageEnterName
        {
            get => _messageEnterName;
            set => SetProperty(ref _messageEnterName, value) ;
        }

        private string _draftingViewName;
        public string DraftingViewName
        {
            get => _draftingViewName;
            set => SetProperty(ref _draftingViewName, value);
        }
        /// <summary>
        /// Names of the drafting views already in the model. They are used to derive the default
        /// name and to flag name clashes during validation.
        /// </summary>
        private List<string> _allDraftingViewsNames;
        private List<Element> _allDraftingViews;
        public List<Element> AllDraftingViews { get => _allDraftingViews; set=>SetProperty(ref _allDraftingViews , value); }
        private ViewAndSettings _selectedDraftingView;
        /// <summary>
        /// Existing Drafting View Source
        /// </summary>
        public ViewAndSettings SelectedDraftingView { 
            get => _selectedDraftingView;
            set => SetProperty(ref _selectedDraftingView, value);
        }
        private List<ViewAndSettings> _draftingViewsWithSettings;
        public List<ViewAndSettings> DraftingViewsWithSettings
        {
            get => _draftingViewsWithSettings;
            set => SetProperty(ref _draftingViewsWithSettings, value);
        }

        private ViewAndSettings _selectedLegendView;
        /// <summary>
        /// Existing Legend View Source
        /// </summary>
        public ViewAndSettings SelectedLegendView
        {
            get => _selectedLegendView;
            set => SetProperty(ref _selectedLegendView, value);
        }
        private List<ViewAndSettings> _legendViewsWithSettings;
        public List<ViewAndSettings> LegendViewsWithSettings
        {
            get => _legendViewsWithSettings;
            set => SetProperty(ref _legendViewsWithSettings, value);
        }

        private readonly IValueProvider<ViewAndSettings, bool> _viewCleanupProvider;


        #endregion

        #region constructors
        /// <summary>
        /// Leaves _parentList null, so CollectErrors does nothing for an instance built this way.
        /// </summary>
        public ESheetInfoVm()
        {

        }
        public ESheetInfoVm(
            IEventAggregator eventAggregator,
            List<ESheetInfoVm> parentList,
            DocumentContainer docH,
            IValueProvider<Document, View> newDraftingViewProvider,
            IValueProvider<ViewAndSettings, bool> viewCleanupProvider,
            ESheetInfo sheetInfo,
            List<ViewSource> tableAvailableViewSources,
            List<string> allDraftingViewsNames,
            List<Element> allDraftingViews,
            List<ViewAndSettings> draftingViewsWithSettings,
            List<ViewAndSettings> legendViewsWithSettings
            )
        {
            _eventAggregator = eventAggregator;
            _parentList = parentList;
            DocH = docH;
            NewDraftingViewProvider = newDraftingViewProvider;
            _viewCleanupProvider = viewCleanupProvider;
            _sheetInfo = sheetInfo;
            _allDraftingViewsNames = allDraftingViewsNames;
            AllDraftingViews = allDraftingViews;
            DraftingViewsWithSettings = draftingViewsWithSettings;
            // Falls back to null when the list is null or empty. Validation of the
            // ExistingDrafting and ExistingLegend cases then reaches V through that null.
            SelectedDraftingView = DraftingViewsWithSettings?.FirstOrDefault();
            LegendViewsWithSettings = legendViewsWithSettings;
            SelectedLegendView = LegendViewsWithSettings?.FirstOrDefault();
            TableAvailableViewSources = tableAvailableViewSources;
            // Unlike the lists above, tableAvailableViewSources must not be null, because
            // FirstOrDefault throws ArgumentNullException on a null source.
            RevitViewSource = TableAvailableViewSources.FirstOrDefault();
            // sheetInfo must not be null. Only its Sheet may be null.
            SetNewDraftingViewName(sheetInfo.Sheet);
        }
      
      
        #endregion
        #region draftingviewsettings
        void SetNewDraftingViewName(EReaderWsheet sheet)
        {
            // The sheet's string form plus " (Excel)" is passed with the existing names to
            // StringUtils.GetNameWithNumber. A null sheet yields an empty name, which validation
            // later flags as missing.
            string viewName = sheet == null ? "" : StringUtils.GetNameWithNumber($"{sheet} (Excel)", _allDraftingViewsNames);
            DraftingViewName=viewName;
        }
        #endregion
        #region methods
        /// <summary>
        /// Returns the view that receives the table, according to RevitViewSource. A new drafting
        /// view comes from the provider and gets DraftingViewName. An existing drafting or legend
        /// view first goes through the cleanup provider, gets its scale set to 1, and is returned
        /// as the same ViewAndSettings instance the user selected. Any other source returns null.
        /// </summary>
        public ViewAndSettings Provide()
        {
            switch (_revitViewSource)
            {
                case ViewSource.NewDrafting:
                    var view = NewDraftingViewProvider.Provide(DocH.Doc);
                    view.SetViewName(_draftingViewName);
                    view.Name = _draftingViewName;
                    return (new ViewAndSettings() { V = view });
                case ViewSource.ExistingDrafting:
                    _viewCleanupProvider.Provide(_selectedDraftingView);
                    _selectedDraftingView.V.Scale = 1;
                    return _selectedDraftingView;
                case ViewSource.ExistingLegend:
                    _viewCleanupProvider.Provide(_selectedLegendView);
                    _selectedLegendView.V.Scale = 1;
                    return _selectedLegendView;
                default:
                    return null;
            }
        }
        #endregion
        #region errorsHandle
        /// <summary>
        /// Validation spans the whole parent list, not just this row, so a change in one row can
        /// add or clear errors on its siblings. It runs whenever the list has at least one row,
        /// so a single row is checked as well.
        /// </summary>
        private void CollectErrors(string propertyName)
        {
            
            try
            {
                if(_parentList?.Count>0)
                {
                    // First pass: clears the three error keys on every row and raises
                    // notifications with that row's guard off. This makes refreshed bindings show
                    // the cleared state without triggering nested validation.
                    foreach (var par in _parentList)
                    {
                        par.ProceedErrorCollection = false;
                        par.RemoveUIValidationError("DraftingViewName");
                        par.RemoveUIValidationError("SelectedDraftingView");
                        par.RemoveUIValidationError("SelectedLegendView");
                        par.OnPropertyChanged("DraftingViewName");
                        par.OnPropertyChanged("SelectedDraftingView");
                        par.OnPropertyChanged("SelectedLegendView");
                        par.ProceedErrorCollection = true;
                    }

                    // Rows are checked only against rows with the same source. Two rows both named
                    // "A" do not clash when one of them targets an existing drafting view.
                    var queryGroup =_parentList.GroupBy(x => x.RevitViewSource);
                    foreach (var group in queryGroup)
                    {
                        switch (group.Key)
                        {
                            case ViewSource.NewDrafting:
                                {
                                    // New-drafting rows go through three checks in turn: duplicate
                                    // names, a clash with an existing view name (only if there are
                                    // no duplicates), and blank names (only if there is no clash).
                                    // Example: names "", "" and "B" give both blank rows the
                                    // unique-name error. The clash check is then skipped, and the
                                    // blank check overwrites that message with the enter-name one,
                                    // because each key holds one message.
                                    var grouppedDraftingName = group.GroupBy(x => x.DraftingViewName);
                                    var duplicatesGreterThanZero = false;
                                    foreach (var subg in grouppedDraftingName)
                                    {
                                        if (subg.Count() > 1)
                                        {
                                            foreach (var gGr in subg)
                                            {
                                                duplicatesGreterThanZero = true;
                                                gGr.AddUIValidationError("DraftingViewName", Localization.GetString("messagePleaseEnterUniqueName","Please enter unique name"));
                                                gGr.ProceedErrorCollection = false;
                                                gGr.OnPropertyChanged("DraftingViewName");
                                                gGr.ProceedErrorCollection = true;
                                            }
                                        }
                                    }
                                    var existingAllNames = false;
                                    if (!duplicatesGreterThanZero)
                                    {
                                        // Selects the rows of this group whose name equals any
                                        // existing drafting view name.
                                        var found =  group.FindAllExt(x => _allDraftingViewsNames.Any(existing=> x.DraftingViewName==existing));
                                        foreach (var f in found)
                                        {
                                            existingAllNames = true;
                                            f.AddUIValidationError("DraftingViewName", Localization.GetString("messageExistingDraftingViewAlreadyHasSameName", "Existing Drafting View already has same name"));
                                            f.ProceedErrorCollection = false;
                                            f.OnPropertyChanged("DraftingViewName");
                                            f.ProceedErrorCollection = true;
                                        }
                                    }
                                    // The blank check is skipped when any row clashed with an
                                    // existing name. When there were duplicates the clash check
                                    // never runs, so this flag stays false.
                                    if(!existingAllNames)
                                    {
                                        foreach (var gr in group)
                                        {
                                            if (string.IsNullOrWhiteSpace(gr.DraftingViewName))
                                            {
                                                gr.AddUIValidationError("DraftingViewName", Localization.GetString("messageEnterDraftingName"));
                                                gr.ProceedErrorCollection = false;
                                                gr.OnPropertyChanged("DraftingViewName");
                                                gr.ProceedErrorCollection = true;
                                            }
                                           
                                        }
                                    }
                                   
                                

                                    break;
                                }
                            case ViewSource.ExistingDrafting:
                                {
                                    // Rows are grouped by the selected view's UniqueId, so two
                                    // rows that picked the same view both get an error. Every row
                                    // here needs SelectedDraftingView and its V set. Otherwise the
                                    // exception reaches the catch below and the remaining groups
                                    // go unchecked.
                                    var grouppedViewName = group.GroupBy(x => x.SelectedDraftingView.V.UniqueId);
                                    foreach (var subg in grouppedViewName)
                                    {
                                        if (subg.Count() > 1)
                                        {
                                            foreach (var gGr in subg)
                                            {
                                                gGr.AddUIValidationError("SelectedDraftingView", Localization.GetString("messagePleaseSelectOtherDraftingView","Please select other Drafting View"));
                                                gGr.ProceedErrorCollection = false;
                                                gGr.OnPropertyChanged("SelectedDraftingView");
                                                gGr.ProceedErrorCollection = true;
                                            }
                                        }
                                    }


                                    break;
                                }
                            case ViewSource.ExistingLegend:
                                {
                                    // The same duplicate-selection check as for drafting views,
                                    // keyed on the chosen legend view. Every row here needs
                                    // SelectedLegendView and its V set.
                                    var grouppedViewName = group.GroupBy(x => x.SelectedLegendView.V.UniqueId);
                                    foreach (var subg in grouppedViewName)
                                    {
                                        if (subg.Count() > 1)
                                        {
                                            foreach (var gGr in subg)
                                            {
                                                gGr.AddUIValidationError("SelectedLegendView", Localization.GetString("messagePleaseSelectOtherLegendView", "Please select other Legend View"));
                                                gGr.ProceedErrorCollection = false;
                                                gGr.OnPropertyChanged("SelectedLegendView");
                                                gGr.ProceedErrorCollection = true;
                                            }
                                        }
                                    }


                                    break;
                                }
                            default: break;
                        }
                    }
                }
            }
            catch(Exception)
            {
            }

        }
        #endregion
        #region indata validation
        public string Error => string.Empty;
        /// <summary>
        /// WPF calls this for each bound property. Whatever the column, it re-runs validation for
        /// all rows unless the guard is off, and then returns this row's stored message for the
        /// column or an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (ProceedErrorCollection)
                {
                    ProceedErrorCollection = false;
                    CollectErrors(columnName);
                    ProceedErrorCollection = true;
                }
                return _uiErrors.ContainsKey(columnName) ? _uiErrors[columnName] : string.Empty;
            }
        }

        #endregion

        #region OverideIndataValidationMethods
        /// <summary>
        /// Overwrites any earlier message for the same key, announces the error to subscribers and
        /// recomputes HasErrors from the remaining keys.
        /// </summary>
        public override void AddUIValidationError(string propertyPath, string errorContent)
        {
            _uiErrors[propertyPath] = errorContent;
            _eventAggregator?.GetEvent<AddViewModelErrorEvent>()?.Publish(new ViewModelError(propertyPath, errorContent));
            HasErrors = _uiErrors?.Count > 0;
        }
        public override void RemoveUIValidationError(string propertyPath)
        {
            if (_uiErrors.ContainsKey(propertyPath))
            {
                _uiErrors.Remove(propertyPath);
            }
            // Published whether or not the key was present, so subscribers receive a removal for
            // every cleared key on each validation pass.
            _eventAggregator?.GetEvent<RemoveViewModelErrorEvent>()?.Publish(new ViewModelError(propertyPath));
            HasErrors = _uiErrors?.Count > 0;
        }
        #endregion
    }
}
