/*
 * Adds a search direction to a measurement, for dimensions drawn to the nearest element. Switching
 * it on or off still publishes through the shared aggregator inherited from
 * MeasurementDetailsWrapper.
 */
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using Prism.Events;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// A dimension from an element to the nearest element found in one direction.
    /// </summary>
    public class NearestElementMeasurementDetailsWrapper : MeasurementDetailsWrapper
    {
        private SearchForNearestDirection _searchForNearestDirection;

        public NearestElementMeasurementDetailsWrapper(IEventAggregator eventAggregator, ElementViewType viewType, MeasurementType measurementType)
            : base(eventAggregator, viewType, measurementType)
        {
        }

        /// <summary>
        /// Raises property change only; unlike Measure, a change of direction publishes nothing on
        /// the aggregator.
        /// </summary>
        public SearchForNearestDirection SearchForNearestDirection { get => _searchForNearestDirection; set => SetProperty(ref _searchForNearestDirection, value); }
    }
}
