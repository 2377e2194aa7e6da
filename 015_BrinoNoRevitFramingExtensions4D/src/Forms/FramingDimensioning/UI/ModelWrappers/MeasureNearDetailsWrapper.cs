using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// The dimensions a rule places from its elements to the nearest elements in one kind of
    /// view, and the tag it places.
    /// </summary>
    public class MeasureNearDetailsWrapper : MeasureDetailsWrapperBase
    {
        public MeasureNearDetailsWrapper(ElementViewType viewType) : base(viewType)
        {
            HorizontalDetails = new NearestElementMeasurementDetailsWrapper(EventAggregator, viewType, MeasurementType.Horizontal);
            VerticalDetails = new NearestElementMeasurementDetailsWrapper(EventAggregator, viewType, MeasurementType.Vertical);
        }

        public NearestElementMeasurementDetailsWrapper HorizontalDetails { get; }

        public NearestElementMeasurementDetailsWrapper VerticalDetails { get; }
    }
}
