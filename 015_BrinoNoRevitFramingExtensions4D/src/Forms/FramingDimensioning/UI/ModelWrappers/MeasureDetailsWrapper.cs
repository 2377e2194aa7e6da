/*
 * Holds, for one view type, the five straight-line measurements a rule can place: horizontal,
 * vertical, length, across the diagonal and total diagonal. Each measurement is handed the event
 * aggregator that the base class creates for this object, so switching any of them on or off is
 * published on one channel per view type. The tag comes from the base class, and the grouping list
 * starts empty.
 */
using System.Collections.ObjectModel;
using BrinoNo.Common.Model;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// The dimensions a rule places on its elements in one kind of view, the tag it places, and
    /// the parameters the dimensioned elements are grouped by.
    /// </summary>
    public class MeasureDetailsWrapper : MeasureDetailsWrapperBase
    {
        public MeasureDetailsWrapper(ElementViewType viewType) : base(viewType)
        {
            // All five share EventAggregator, so a subscriber to MeasureSettingChanged on this
            // object hears every one of them but cannot tell which one changed.
            HorizontalDetails = new MeasurementDetailsWrapper(EventAggregator, viewType, MeasurementType.Horizontal);
            VerticalDetails = new MeasurementDetailsWrapper(EventAggregator, viewType, MeasurementType.Vertical);
            LengthDetails = new MeasurementDetailsWrapper(EventAggregator, viewType, MeasurementType.Length);
            DiagonalAcrossDetails = new MeasurementDetailsWrapper(EventAggregator, viewType, MeasurementType.DiagonalAcross);
            TotalDiagonalDetails = new MeasurementDetailsWrapper(EventAggregator, viewType, MeasurementType.TotalDiagonal);
        }

        public MeasurementDetailsWrapper HorizontalDetails { get; }

        public MeasurementDetailsWrapper VerticalDetails { get; }

        public MeasurementDetailsWrapper LengthDetails { get; }

        public MeasurementDetailsWrapper DiagonalAcrossDetails { get; }

        public MeasurementDetailsWrapper TotalDiagonalDetails { get; }

        /// <summary>
        /// Get-only, so edits change the items of this one collection and never replace it;
        /// GroupingViewModel.ChangeGroupingConfig likewise rewrites the items of the collection it
        /// receives in place.
        /// </summary>
        public ObservableCollection<DisplayModel> Grouping { get; } = new ObservableCollection<DisplayModel>();
    }
}
