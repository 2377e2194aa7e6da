/*
 * Holds the framing tools' process-wide options as static auto-properties that any code can set
 * and read. Nothing orders the writes and reads, so a reader sees false, 0, null or an enum's zero
 * value until a setter has run. No property raises change notifications and none is checked or
 * clamped, so related flags can be set in any combination.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Stud.PlateSplitter.SplitOptions;

namespace BrinoNo.Revit.FramingExtensions4D
{
    /// <summary>
    /// Static, so one set of values serves every command and window in the process; switching tools
    /// without reassigning them leaves the previous tool's values in place.
    /// </summary>
    public static class GLOBAL_SETTINGS
    {
        /// <summary>
        /// The document the configuration windows read types and templates from.
        /// </summary>
        public static Document DocumentStatic { get; set; }

        /// <summary>
        /// Dimensioning runs through the framing tools' own system, which keeps no configurations
        /// in the smart assemblies cache.
        /// </summary>
        public static bool UseFramingDimensioningSystem { get; set; }

        /// <summary>
        /// Every node and tab of the configuration trees is shown, whatever the host.
        /// </summary>
        public static bool OPEN_ALL_TREE { get; set; }

        /// <summary>
        /// The running tool is the smart assemblies tool, whose views are kept turned as configured.
        /// </summary>
        public static bool IsSmartAssemblies { get; set; }

        /// <summary>
        /// The framing tool settings in force, as ToolSettings.SetSettingsToStaticFields pushes them.
        /// </summary>
        public static bool SeparateCustomJoinConfigsByFrameType { get; set; }
        public static bool Rotate180StudVisibleInWoodTools { get; set; }
        public static bool ALLOW_GENERIC_MODEL { get; set; }
        public static bool USE_SOLTEVIO_INSERT_METHOD { get; set; }
        public static bool USE_KIRILL_INSERT_METHOD_TOP_BOTTOM { get; set; }
        /// <summary>
        /// Revit's StructuralType; before it is set it holds the enum's zero value, NonStructural.
        /// </summary>
        public static StructuralType STRUCTURAL_TYPE { get; set; }
        public static bool LENGTHEN_ANALYTICAL_LINES { get; set; }
        public static bool DETAILS_FLIP_HAND { get; set; }
        public static bool DETAILS_FILTER_TYPES_BY_MATERIAL { get; set; }
        public static bool INCLUDE_FRAME_HOST_TO_ASSEMBLY { get; set; }
        public static bool CREATE_SAME_ASSEMBLIES { get; set; }
        public static bool TEMPORARY_FIND_TYPES_BY_ID { get; set; }
        public static bool TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE { get; set; }
        public static bool SPLIT_TOP_BOTTOM_PLATE_PERPENDICULAR { get; set; }
        public static bool AutomaticallyCreateNewTypes { get; set; }
        public static bool ALLOW_CENTER_FOR_FREE_BOTH { get; set; }
        public static bool ALLOW_ALLIGN_TO_SET_NEW_CENTER { get; set; }
        public static bool ADD_CORE_LAYERS_TO_ASSEMBLY { get; set; }
        public static bool ADD_PART_HOSTED_ELEMENTS_TO_ASSEMBLY { get; set; }
        public static bool ADD_FRAMEHOST_HOSTED_ELEMENTS_TO_ASSEMBLY { get; set; }
        public static bool CALCULATE_ASSEMBLY_MASS { get; set; }
        /// <summary>
        /// A double that reads 0.0 until the settings are pushed.
        /// </summary>
        public static double PartAssemblyIncludePartFromOtherLayerIfOverlapByPercentage { get; set; }
        public static bool ADD_INSERTS_TO_ASSEMBLY { get; set; }
        public static bool CALCULATE_INSERTS_MASS { get; set; }
        public static bool START_FRAME_COPY_TRIGGER { get; set; }
        public static bool EnableMainAssemblyAndCopiesMode { get; set; }
        public static bool OPTIMIZATION_ENABLE_ARRAYS { get; set; }
        public static bool OPTIMIZATION_REGENERATE { get; set; }
        /// <summary>
        /// Holds the zero value of ResolveFramingQuestionsOptions until assigned.
        /// </summary>
        public static ResolveFramingQuestionsOptions ResolveFramingQuestions { get; set; }
        /// <summary>
        /// The command flags from here down are separate switches; setting one neither sets nor
        /// clears another.
        /// </summary>
        public static bool AddDetailsWithFrameCommand { get; set; }
        public static bool SplitTopBottomPlatesWithFrameCommand { get; set; }
        public static bool SplitBridgingWithFrameCommand { get; set; }
        public static bool CreatePartsWithFrameCommand { get; set; }
        public static bool SplitStudsWithFrameCommand { get; set; }
        public static bool SplitPartsWithFrameCommand { get; set; }
        public static bool ExcludePartWithFrameWallCommand { get; set; }
        public static bool UseShortUpdateWerePossible { get; set; }
        public static bool EnableLinkToConfiguration { get; set; }
        public static bool ActivateTypesFilter { get; set; }
        public static bool CheckForWallSweepsAndReveals { get; set; }
        public static bool DeleteCantMakeTypeErrors { get; set; }
        /// <summary>
        /// A double that stays 0.0 until pushed, so any comparison against it before then uses
        /// zero.
        /// </summary>
        public static double ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio { get; set; }
        public static bool ExcludeBuildInPlaceElementsForCncMarking { get; set; }
        public static bool CopyMaterialFromLayerToElements { get; set; }
        public static bool AutomaticallyLoadTypesByNameFromLibrary { get; set; }
        public static bool AllowHeaderToTopPlateTrimmerTypeInSimpleOpenings { get; set; }
        public static bool AllowSeparateCutsOnEnd { get; set; }
    }
}
