/*
 * Backs the measure-details editor for one measure rule: it holds five child view models, one per
 * measurement direction (horizontal, vertical, length, diagonal across, total diagonal), plus a
 * grouping view model and the list of tag types. The children and the tag list are built once in
 * the constructor. After that, each call to ChangeMeasureDetails points everything at a new rule
 * and its details: it detaches from the old details' event aggregator, updates the tag visibility
 * and the selected tag type, passes each direction's details to its child, reconfigures grouping,
 * and subscribes to the new aggregator. When any MeasureSettingChanged event arrives, the tab
 * header colour is refreshed and the flag is forwarded through OnMeasureSettingChanged.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Repository.Repositories.Interfaces;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using BrinoNo.Revit.WPFStyles.EventsHandlers.WeakAction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public class MeasureDetailsViewModel
        : ViewModelBaseForDetails
    {
        private readonly IGetRepositoryWithMaybe<Common.Model.DisplayModel>
            _dimensionRepository;
        private readonly IGetRepositoryWithMaybe<Common.Model.DisplayModel>
            _tagRepository;
        private readonly IGetRepositoryWithMaybe<Common.Model.DisplayModel>
            _filtersRepository;
        private readonly IGetRepositoryWithCategory<Common.Model.DisplayModel>
            _textNoteParametersRepository;
        private MeasureDetailsWrapper
            _measureDetails;
        private bool
            _displayTextNoteSettings;

        /// <summary>
        /// Optional callback; MeasureSettingChanged forwards each received flag to it when it is
        /// set.
        /// </summary>
        public WeakAction<bool>
            OnMeasureSettingChanged;

        /// <summary>
        /// Plain auto-property; ChangeMeasureDetails switches it between Visible and Collapsed and
        /// raises the change itself.
        /// </summary>
        public Visibility
            TagVisibility
        { get; set; }
            = Visibility.Collapsed;

        public MeasureDetailsViewModel(GroupingViewModel groupingViewModel,
            IGetRepositoryWithMaybe<Common.Model.DisplayModel> dimensionRepository,
            IGetRepositoryWithMaybe<Common.Model.DisplayModel> tagRepository,
            IGetRepositoryWithCategory<Common.Model.DisplayModel> textNoteParametersRepository,
            bool displayTextNoteSettings = true)
        {
            // The fields must be assigned before Initalize runs, because InitializeViewModel hands
            // them to every child view model it creates.
            _displayTextNoteSettings = displayTextNoteSettings;
            _dimensionRepository = dimensionRepository;
            _tagRepository = tagRepository;
            GroupingViewModel = groupingViewModel;
            _textNoteParametersRepository = textNoteParametersRepository;
            Initalize();
        }

        public MeasureDetailsWrapper MeasureDetails
        {
            get
            {
                return _measureDetails;
            }
            set
            {
                _measureDetails = value;
                OnPropertyChanged(nameof(MeasureDetails));
            }
        }

        public GroupingViewModel GroupingViewModel
        { get; private set; }

        public MeasurementDetailsViewModel HorizontalDetailsViewModel
        { get; private set; }

        public MeasurementDetailsViewModel VerticalDetailsViewModel
        { get; private set; }

        public MeasurementDetailsViewModel LengthDetailsViewModel
        { get; private set; }

        public MeasurementDetailsViewModel DiagonalAcrossDetailsViewModel
        { get; private set; }

        public MeasurementDetailsViewModel TotalDiagonalDetailsViewModel
        { get; private set; }

        public IEnumerable<Common.Model.DisplayModel> TagTypes
        { get; private set; }

        public CustomTabControlHeaderColor
            CustomTabHeaderColor
        {
            get
            {
                // Defined if at least one of the five directions has Measure set to true,
                // otherwise Existing. The null-conditionals treat a missing child or missing
                // details as not measured, so before any details are loaded the result is
                // Existing. For example, if only the vertical details measure, the result is
                // Defined.
                return HorizontalDetailsViewModel?.MeasurementDetails?.Measure == true ||
                    VerticalDetailsViewModel?.MeasurementDetails?.Measure == true ||
                    LengthDetailsViewModel?.MeasurementDetails?.Measure == true ||
                    DiagonalAcrossDetailsViewModel?.MeasurementDetails?.Measure == true ||
                    TotalDiagonalDetailsViewModel?.MeasurementDetails?.Measure == true ?
                    CustomTabControlHeaderColor.Defined :
                    CustomTabControlHeaderColor.Existing;
            }
            set
            {
                // Assigned values are ignored; the setter only raises the change so the header
                // recomputes from the getter.
                OnPropertyChanged(nameof(CustomTabHeaderColor));
            }
        }

        public void ChangeMeasureDetails(
            MeasureRuleWrapper measureRule,
            MeasureDetailsWrapper measureDetails,
            IGetRepositoryWithCategoryAndId<Common.Model.DisplayModel> groupRepository)
        {
            // Unsubscribes from the previous details' aggregator before they are replaced, so
            // later setting changes on the old details no longer reach this view model.
            if (MeasureDetails != null)
            {
                MeasureDetails?.EventAggregator
                    ?.GetEvent<MeasureSettingChanged>()?.Unsubscribe(MeasureSettingChanged);
            }

            // Only a RebarMeasureRule model shows the tag controls; every other rule model hides
            // them.
            if (measureRule.Model is RebarMeasureRule)
            {
                TagVisibility = Visibility.Visible;
            }
            else
            {
                TagVisibility = Visibility.Collapsed;
            }
            // TagVisibility is an auto-property, so the change has to be raised explicitly for the
            // binding to update.
            OnPropertyChanged(nameof(TagVisibility));

            MeasureDetails = measureDetails;

            // Passes the tag repository, the tag list loaded at construction and the current
            // selection to the base LoadDimensionDisplayModels, then writes its result back into
            // TagType. measureDetails must be non-null, because it is dereferenced here.
            MeasureDetails.TagType = LoadDimensionDisplayModels(_tagRepository,
                TagTypes, MeasureDetails.TagType);

            // Each child receives the same rule together with its own direction's details object.
            HorizontalDetailsViewModel.ChangeMeasuremenetDetails(
                measureRule,
                measureDetails.HorizontalDetails);
            VerticalDetailsViewModel.ChangeMeasuremenetDetails(
                measureRule,
                measureDetails.VerticalDetails);
            LengthDetailsViewModel.ChangeMeasuremenetDetails(
                measureRule,
                measureDetails.LengthDetails);
            DiagonalAcrossDetailsViewModel.ChangeMeasuremenetDetails(
                measureRule,
                measureDetails.DiagonalAcrossDetails);
            TotalDiagonalDetailsViewModel.ChangeMeasuremenetDetails(
                measureRule,
                measureDetails.TotalDiagonalDetails);  
            // For a section view this handle is null; for other views it filters "Is Front in
            // View" out of the available grouping entries.
            var changeGroupingHandle = RemoveIsFrontInViewGroupingIfNotSectionView(measureDetails.ViewType);
            // The parameter category is derived from the rule model by the factory and is the same
            // one the children use to load text note parameters.
            GroupingViewModel.ChangeGroupingConfig(
                measureDetails.Grouping,
                groupRepository, DefaultMeasureConfigurationFactory
                    .GetCategoryForParametersWhenCategoryInvalid(measureRule.Model), changeGroupingHandle);

            // Raised after all five children hold their new details, so the getter reads the new
            // Measure flags.
            OnPropertyChanged(nameof(CustomTabHeaderColor));
            // Subscribes only after the swap is complete. This pairs with the unsubscribe at the
            // top of the next call.
            MeasureDetails.EventAggregator
                .GetEvent<MeasureSettingChanged>().Subscribe(MeasureSettingChanged);
        }

        private void MeasureSettingChanged(bool measure)
        {
            OnPropertyChanged(nameof(CustomTabHeaderColor));
            OnMeasureSettingChanged?.Execute(measure);
        }

        /// <summary>
        /// Returns null for SectionView. For any other view type it returns a filter that leaves
        /// the input list untouched: if an entry named "Is Front in View" exists, it returns a copy
        /// with all such entries removed. For example, [A, "Is Front in View", B] becomes a new
        /// list [A, B]. If no such entry exists, it returns the same list instance.
        /// </summary>
        public static Func<List<Common.Model.DisplayModel>, List<Common.Model.DisplayModel>> RemoveIsFrontInViewGroupingIfNotSectionView(ElementViewType viewType)
        {
            Func<List<Common.Model.DisplayModel>, List<Common.Model.DisplayModel>> changeGroupingHandle = null;
            if (viewType != ElementViewType.SectionView)
            {
                changeGroupingHandle = (available) =>
                {
                    if (available.Any(x => x.Name == "Is Front in View"))
                    {
                        var result = available.ToList();
                        result.RemoveAll(x => x.Name == "Is Front in View");
                        return result;
                    }
                    return available;
                };
            }

            return changeGroupingHandle;
        }

        private void Initalize()
        {
            InitializeViewModel();
        }

        private void InitializeViewModel()
        {
            // Every child shares the same repository instances and the same text-note display
            // flag; only the details later assigned to each child differ.
            HorizontalDetailsViewModel = new MeasurementDetailsViewModel(
                _dimensionRepository,
                _tagRepository,
                _filtersRepository,
                _textNoteParametersRepository,
                _displayTextNoteSettings
                );
            VerticalDetailsViewModel = new MeasurementDetailsViewModel(
                _dimensionRepository,
                _tagRepository,
                _filtersRepository,
                _textNoteParametersRepository,
                _displayTextNoteSettings
                );
            LengthDetailsViewModel = new MeasurementDetailsViewModel(
                _dimensionRepository,
                _tagRepository,
                _filtersRepository,
                _textNoteParametersRepository,
                _displayTextNoteSettings
                );
            DiagonalAcrossDetailsViewModel = new MeasurementDetailsViewModel(
                _dimensionRepository,
                _tagRepository,
                _filtersRepository,
                _textNoteParametersRepository,
                _displayTextNoteSettings
                );
            TotalDiagonalDetailsViewModel = new MeasurementDetailsViewModel(
                _dimensionRepository,
                _tagRepository,
                _filtersRepository,
                _textNoteParametersRepository,
                _displayTextNoteSettings
                );
            // Loaded once here and reused by every ChangeMeasureDetails call.
            TagTypes = _tagRepository.Get();
        }
    }
}
