/*
 * Keeps the settings of one measurement: whether it is placed, its dimension type, side, total
 * mode and the parameter written beside it. Every setter raises property change through
 * BindableBase, but only Measure also publishes MeasureSettingChanged on the aggregator it was
 * given.
 */
using BrinoNo.Common.Model;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using BrinoNo.Revit.WPFStyles.Base;
using Prism.Events;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// How a rule dimensions one extent of its elements in one kind of view; switching the
    /// dimension on or off is published on the rule's details.
    /// </summary>
    public class MeasurementDetailsWrapper : BindableBase
    {
        /// <summary>
        /// The aggregator owned by the MeasureDetailsWrapperBase that builds this wrapper, shared
        /// with the sibling measurements of the same view type.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        private bool _measure;
        private DisplayModel _dimensionType;
        private MeasureSide _measureSide;
        private AddTotalMeasurementMode _addToTotalMeasurementMode;

        public MeasurementDetailsWrapper(IEventAggregator eventAggregator, ElementViewType viewType, MeasurementType measurementType)
        {
            _eventAggregator = eventAggregator;
            ViewType = viewType;
            MeasurementType = measurementType;
        }

        public ElementViewType ViewType { get; }

        public MeasurementType MeasurementType { get; }

        public bool Measure
        {
            get => _measure;
            set
            {
                // Publishes only when SetProperty returns true, and the payload is just the new
                // on/off value, so a listener that needs to know which measurement changed must
                // read it elsewhere.
                if (SetProperty(ref _measure, value))
                {
                    _eventAggregator.GetEvent<MeasureSettingChanged>().Publish(value);
                }
            }
        }

        public DisplayModel DimensionType { get => _dimensionType; set => SetProperty(ref _dimensionType, value); }

        public MeasureSide MeasureSide { get => _measureSide; set => SetProperty(ref _measureSide, value); }

        public AddTotalMeasurementMode AddToTotalMeasurementMode { get => _addToTotalMeasurementMode; set => SetProperty(ref _addToTotalMeasurementMode, value); }

        /// <summary>
        /// Created once with the wrapper and get-only, so bindings always point at the same text
        /// wrapper.
        /// </summary>
        public TextNoteTextWrapper TextNoteText { get; } = new TextNoteTextWrapper();
    }
}
