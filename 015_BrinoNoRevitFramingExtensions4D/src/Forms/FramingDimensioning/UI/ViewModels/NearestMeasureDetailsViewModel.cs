/*
 * Coordinates the detail panel for a nearest-element measure. It holds a MeasureNearDetailsWrapper
 * and splits its horizontal and vertical parts between two NearestMeasurementDetailsViewModel
 * children built over the same repositories. ChangeMeasureDetails is the entry point each time a
 * rule is shown: it moves the MeasureSettingChanged subscription from the previous details' event
 * aggregator to the new one, shows the tag selector only for rebar rules, and passes the rule and
 * group repository to both children. The tab header colour is derived from the children, and
 * setting changes are forwarded to an optional weak callback.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using BrinoNo.Revit.WPFStyles.EventsHandlers.WeakAction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BrinoNo.Common.Model;
using BrinoNo.Repository.Repositories;
using BrinoNo.Repository.Repositories.Interfaces;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public class NearestMeasureDetailsViewModel : ViewModelBaseForDetails
    {
        private readonly IGetRepositoryWithMaybe<DisplayModel> _dimensionRepository;
        private readonly IGetRepositoryWithMaybe<DisplayModel> _tagRepository;
        private readonly IGetRepositoryWithMaybe<DisplayModel> _filtersRepository;
        private readonly IGetRepositoryWithCategory<DisplayModel> _textNoteParametersRepository;
        private MeasureNearDetailsWrapper _measureDetails;
        /// <summary>
        /// Auto-property without change notification; ChangeMeasureDetails raises TagVisibility
        /// itself after assigning it.
        /// </summary>
        public Visibility TagVisibility { get; set; } = Visibility.Collapsed;
        private readonly bool _displayTextNoteSettings;

        /// <summary>
        /// Optional callback invoked with the new measure flag each time the current details
        /// publish MeasureSettingChanged; it may be null.
        /// </summary>
        public WeakAction<bool> OnMeasureSettingChanged;

        public NearestMeasureDetailsViewModel(
            IGetRepositoryWithMaybe<DisplayModel> dimensionRepository,
            IGetRepositoryWithMaybe<DisplayModel> tagRepository,
            IGetRepositoryWithCategory<DisplayModel> textNoteParametersRepository,
            bool displayTextNoteSettings = true)
        {
            this._displayTextNoteSettings = displayTextNoteSettings;
            this._dimensionRepository = dimensionRepository;
            this._tagRepository = tagRepository;
            this._textNoteParametersRepository = textNoteParametersRepository;

            this.Initalize();
        }

        public MeasureNearDetailsWrapper MeasureDetails
        {
            get
            {
                return this._measureDetails;
            }

            set
            {
                this._measureDetails = value;
                this.OnPropertyChanged("MeasureDetails");
            }
        }

        public NearestMeasurementDetailsViewModel HorizontalDetailsViewModel { get; private set; }

        public NearestMeasurementDetailsViewModel VerticalDetailsViewModel { get; private set; }

        public IEnumerable<DisplayModel> TagTypes { get; private set; }

        public CustomTabControlHeaderColor CustomTabHeaderColor
        {
            get
            {
                // Either direction measuring is enough: horizontal false and vertical true still
                // yields IsMeasure. Missing children or details count as not measuring, because
                // the null-conditional chain compares null to true, which is false.
                if (this.HorizontalDetailsViewModel?.MeasurementDetails?.Measure == true
                    || this.VerticalDetailsViewModel?.MeasurementDetails?.Measure == true)
                {
                    return CustomTabControlHeaderColor.IsMeasure;
                }

                return CustomTabControlHeaderColor.None;
            }

            set => this.OnPropertyChanged("CustomTabHeaderColor");
        }

        public void ChangeMeasureDetails(
            MeasureRuleWrapper measureRule,
            MeasureNearDetailsWrapper measureDetails,
            IGetRepositoryWithCategoryAndId<DisplayModel> groupRepository)
        {
            // Detaches from the previous details' aggregator before they are replaced, so an old
            // details object can no longer refresh this panel. On the first call MeasureDetails is
            // null and nothing happens. Because this runs first, passing the same details again
            // leaves a single subscription.
            this.MeasureDetails?.EventAggregator?.GetEvent<MeasureSettingChanged>()?.Unsubscribe(this.MeasureSettingChanged);

            this.TagVisibility = measureRule.Model is RebarMeasureRule
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            this.OnPropertyChanged("TagVisibility");

            this.MeasureDetails = measureDetails;
            // TagType is replaced with what LoadDimensionDisplayModels returns for the current
            // value and the tag types loaded at construction.
            this.MeasureDetails.TagType = this.LoadDimensionDisplayModels(this._tagRepository, this.TagTypes, this.MeasureDetails.TagType);

            this.HorizontalDetailsViewModel.ChangeMeasuremenetDetails(
                measureRule,
                measureDetails.HorizontalDetails, 
                groupRepository);

            this.VerticalDetailsViewModel.ChangeMeasuremenetDetails(
                measureRule,
                measureDetails.VerticalDetails, 
                groupRepository);

            var removeIsFrontInViewGrouping = RemoveIsFrontInViewGroupingIfNotSectionView(measureDetails.ViewType);

            // Raised after both children hold the new details, so the header is recomputed from
            // them.
            this.OnPropertyChanged("CustomTabHeaderColor");
            this.MeasureDetails.EventAggregator.GetEvent<MeasureSettingChanged>().Subscribe(this.MeasureSettingChanged);
        }

        private void MeasureSettingChanged(bool measure)
        {
            this.OnPropertyChanged("CustomTabHeaderColor");
            OnMeasureSettingChanged?.Execute(measure);
        }

        /// <summary>
        /// Returns null for section views, meaning no filtering. For any other view type it returns
        /// a function that drops entries named "Is Front in View". For example, [A, Is Front in
        /// View, B] becomes a new list [A, B] and the input list is left untouched, while a list
        /// without that name is returned as the same instance.
        /// </summary>
        public static Func<List<DisplayModel>, List<DisplayModel>> RemoveIsFrontInViewGroupingIfNotSectionView(ElementViewType viewType)
        {
            Func<List<DisplayModel>, List<DisplayModel>> removeIsFrontInViewGrouping = null;

            if (viewType != ElementViewType.Section)
            {
                removeIsFrontInViewGrouping = available =>
                {
                    if (available.Any(x => x.Name == "Is Front in View"))
                    {
                        var availableGroups = available.ToList();
                        availableGroups.RemoveAll(x => x.Name == "Is Front in View");

                        return availableGroups;
                    }

                    return available;
                };
            }

            return removeIsFrontInViewGrouping;
        }

        private void Initalize()
        {
            this.InitializeViewModel();
        }

        private void InitializeViewModel()
        {
            this.HorizontalDetailsViewModel = new NearestMeasurementDetailsViewModel(
                this._dimensionRepository,
                this._tagRepository,
                this._filtersRepository,
                this._textNoteParametersRepository,
                this._displayTextNoteSettings);

            this.VerticalDetailsViewModel = new NearestMeasurementDetailsViewModel(
                this._dimensionRepository,
                this._tagRepository,
                this._filtersRepository,
                this._textNoteParametersRepository,
                this._displayTextNoteSettings);

            // Tag types are read once here; later calls to ChangeMeasureDetails reuse this list.
            this.TagTypes = this._tagRepository.Get();
        }
    }
}
