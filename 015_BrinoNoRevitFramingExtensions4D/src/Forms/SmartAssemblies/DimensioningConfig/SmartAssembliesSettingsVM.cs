/*
 * Gathers the dimensioning options of smart assembly views into one bindable view model. Its
 * scalar options raise change notifications through SetProperty, while the grouped settings are
 * separate objects created once with the view model. The grouped properties have plain
 * auto-setters, so replacing a whole group raises no notification; bound views only hear of
 * changes made inside a group.
 */
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// The dimensioning settings of smart assembly views: which faces and items get dimension
    /// lines, where the lines go and how equal segments and cuts are joined.
    /// </summary>
    public class SmartAssembliesSettingsVM : BindableBase
    {
        /// <summary>
        /// Internal and never assigned here, so it stays null until code in the same assembly sets
        /// it.
        /// </summary>
        internal Prism.Events.IEventAggregator _eventAggregator;

        /// <summary>
        /// Starts as TopLeftRule, the enum's first member, because a new field holds zero.
        /// </summary>
        private DimensionPositioningRules _positioningRule;
        /// <summary>
        /// These flags all start false, so a fresh view model has every join and hosted-element
        /// option off.
        /// </summary>
        private bool _joinNonStandartCuts;
        private bool _joinStandartCuts;
        private bool _joinStandartAndNonStandartCuts;
        private bool _joinOpeningsInOneLine;
        /// <summary>
        /// The one numeric option; it starts at 0.0.
        /// </summary>
        private double _cutIsOpeningIfBiggerThen;
        private bool _hostedOnlyTotalDimensionSteel;
        private bool _hostedLinesInGeometryArePrioritySteel;
        private bool _hostedOnlyTotalDimensionConrete;
        private bool _hideOldUiOptions;

        public DimensionPositioningRules PositioningRule { get => _positioningRule; set => SetProperty(ref _positioningRule, value); }

        public bool JoinNonStandartCuts { get => _joinNonStandartCuts; set => SetProperty(ref _joinNonStandartCuts, value); }

        public bool JoinStandartCuts { get => _joinStandartCuts; set => SetProperty(ref _joinStandartCuts, value); }

        public bool JoinStandartAndNonStandartCuts { get => _joinStandartAndNonStandartCuts; set => SetProperty(ref _joinStandartAndNonStandartCuts, value); }

        public bool JoinOpeningsInOneLine { get => _joinOpeningsInOneLine; set => SetProperty(ref _joinOpeningsInOneLine, value); }

        public double CutIsOpeningIfBiggerThen { get => _cutIsOpeningIfBiggerThen; set => SetProperty(ref _cutIsOpeningIfBiggerThen, value); }

        public bool HostedOnlyTotalDimensionSteel { get => _hostedOnlyTotalDimensionSteel; set => SetProperty(ref _hostedOnlyTotalDimensionSteel, value); }

        public bool HostedLinesInGeometryArePrioritySteel { get => _hostedLinesInGeometryArePrioritySteel; set => SetProperty(ref _hostedLinesInGeometryArePrioritySteel, value); }

        public bool HostedOnlyTotalDimensionConrete { get => _hostedOnlyTotalDimensionConrete; set => SetProperty(ref _hostedOnlyTotalDimensionConrete, value); }

        public bool HideOldUiOptions { get => _hideOldUiOptions; set => SetProperty(ref _hideOldUiOptions, value); }

        /// <summary>
        /// Each group below is its own instance, so the three visibility objects and the four split
        /// settings change independently even where they share a type.
        /// </summary>
        public MainElementPriorities MainElementPriorities { get; set; } = new MainElementPriorities();

        /// <summary>
        /// Each visibility group starts with only Front shown, from DimensioningVisibility's own
        /// defaults.
        /// </summary>
        public DimensioningVisibility VisibilityMainElement { get; set; } = new DimensioningVisibility();

        public DimensioningVisibility VisibilitySteelDetails { get; set; } = new DimensioningVisibility();

        public DimensioningVisibility VisibilityConcreteDetails { get; set; } = new DimensioningVisibility();

        /// <summary>
        /// All four split settings start with splitting off.
        /// </summary>
        public SplitOnEqualitySettings MainElementSplitOnEquality { get; set; } = new SplitOnEqualitySettings();

        public SplitOnEqualitySettings HostedSteelSplitOnEquality { get; set; } = new SplitOnEqualitySettings();

        public SplitOnEqualitySettings HostedConcreteSplitOnEquality { get; set; } = new SplitOnEqualitySettings();

        public SplitOnEqualitySettings RebarsSplitOnEquality { get; set; } = new SplitOnEqualitySettings();

        public RebarDimensioningSettings RebarSettings { get; set; } = new RebarDimensioningSettings();

        /// <summary>
        /// Starts with one priority item for each DimensionableItemType except Unknown, in the
        /// enum's order.
        /// </summary>
        public DimensionPriorities DimesnionPrioritys { get; set; } = new DimensionPriorities();
    }
}
