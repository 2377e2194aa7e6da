/*
 * Holds the framing tool's user settings as one XML-serializable object and moves them between a
 * settings file, other instances and static globals. GetConfig builds a defaulted instance and
 * replaces it with the deserialized file when that read succeeds. It then runs
 * CheckAndFixToolSettingsCompatability, so that InitValuesByToolType and Init fill null or missing
 * values; Persist writes the object back under the same file name. SetSettingsToStaticFields
 * copies the values into GLOBAL_SETTINGS and other static switches, which is how the rest of the
 * program sees them. SetInstanceParameterFields copies a per-instance subset from another object,
 * and GetMinimalDistanceWithDeleteSetting turns the minimal-length values into a threshold per
 * stud type. Several getters consult GLOBAL_STATE, so what they return depends on the active tool
 * at the moment of reading.
 */
using BrinoNo.ElementUtils.CutUtils;
using BrinoNo.ElementUtils.WallUtils;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.FramingDimensioning.Classes.DataClasses;
using BrinoNo.Revit.FramingDimensioning.Classes.DataClasses.TopBottomPlateOffset.TopPlate;
using BrinoNo.Revit.FramingExtensions4D.Classes.Activation.ToolStas;
using BrinoNo.Revit.FramingExtensions4D.Classes.Analysis.Frame;
using BrinoNo.Revit.FramingExtensions4D.Classes.Analysis.FrameCopy;
using BrinoNo.Revit.FramingExtensions4D.Classes.Bounding;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Enums;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Studs;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TopBottomPlateRotation;
using BrinoNo.Revit.FramingExtensions4D.Classes.Features._ToolManagers;
using BrinoNo.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings;
using BrinoNo.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings.Enums;
using BrinoNo.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.InsulationExclusion;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Split;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Stud.PlateSplitter.SplitOptions;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark.FrameDetail;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile.Layers;
using BrinoNo.Revit.FramingExtensions4D.Classes.Selection;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using ArchitBoxConversion.Conversions.Revit;
using AStudWallTutorial.Tutorial;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// XmlSerializer writes every public read/write property and public field of this class.
    /// Members marked XmlIgnore are not written, so after a load they hold whatever the
    /// parameterless constructor and the field initializers gave them.
    /// </summary>
    public class ToolSettings
    {
        /// <summary>
        /// Backing store for OverideFrameSettings. That property is XmlIgnore, so this object is
        /// never saved, and every loaded instance starts with a new OverrideFrameSettingsData.
        /// </summary>
        OverrideFrameSettingsData _overideFrameSettings = new OverrideFrameSettingsData();

        /// <summary>
        /// XmlIgnore, so it is not saved and is false after GetConfig until code sets it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool UnlimitedNumberOfCustomStuds { get; set; }
        /// <summary>
        /// SetSettingsToStaticFields forwards this to
        /// GLOBAL_SETTINGS.Rotate180StudVisibleInWoodTools.
        /// </summary>
        public bool Rotate180StudVisibleInWoodTools { get; set; }
        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.ALLOW_GENERIC_MODEL by SetSettingsToStaticFields.
        /// </summary>
        public bool AllowGenericModelsInTypesList { get; set; }

        /// <summary>
        /// XmlIgnore like UnlimitedNumberOfCustomStuds: it is false after every load.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool UnlimitedNumberOfCustomNoggings { get; set; }
        public bool AddVirtualExternalLayerToFrameHostLink { get; set; }
        /// <summary>
        /// EXTERNAL_LAYERS_FOR_INTERIOR_WALLS_MODE
        /// </summary>
        public bool AddVirtualExternalLayersFroInteriorWallsToFrameHostLink { get; set; }
        /// <summary>
        /// One of the per-instance values that SetInstanceParameterFields copies from another
        /// settings object.
        /// </summary>
        public bool CutNoggingsWithOpenings { get; set; }


        /// <summary>
        /// Copied per instance by SetInstanceParameterFields; the default comes from the field
        /// initializer below and is replaced when the file holds a value.
        /// </summary>
        public double MinimalSidingWithLastRow { get { return _minimalSidingWithLastRow; } set { _minimalSidingWithLastRow = value; } }

        private double _minimalSidingWithLastRow = 0.0416666667;

        public double SplitSidingIfRemainingWidthLessThen { get; set; } = 0.2 / 3.048;
        /// <summary>
        /// Reference type. After SetInstanceParameterFields assigns the source's object, both
        /// instances share the same FrameOpeningLimitSettings, and an edit through either one is
        /// seen by both.
        /// </summary>
        public FrameOpeningLimitSettings OpeningSizeLimits { get; set; } = new FrameOpeningLimitSettings();
        /// <summary>
        /// CUT_ENDS_SETTING
        /// </summary>
        public bool CutLogEnds { get; set; } = true;
        /// <summary>
        /// Public field behind BottomPlateRotateType. Because it is public, XmlSerializer also
        /// writes and reads it under its own name, next to the property.
        /// </summary>
        public RightSideRotateType _bottomPlateRotateType = RightSideRotateType.None;

        public bool CutNonSteepedRidges { get; set; } = true;


        /// <summary>
        /// Forwarded unchanged to GLOBAL_SETTINGS by SetSettingsToStaticFields; the default is 10.
        /// </summary>
        public double ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio { get; set; } = 10;
        /// <summary>
        /// Null means the value has not been decided yet. Init replaces null with true on the steel
        /// tool and with false otherwise, so after GetConfig it normally holds a value.
        /// </summary>
        public System.Nullable<bool> ConnectNogingToExternalWallEndStud { get { return connectNogingToExternalWallEndStud; } set { connectNogingToExternalWallEndStud = value; } }
        /// <summary>
        /// The parameterized constructor sets this to true for fresh defaults. A loaded file that
        /// lacks the element leaves it at the bool default of false.
        /// </summary>
        public bool ConnectNogingToExternalWallEndStudObsoleteSettingAlreadyMigrated { get; set; }
        private System.Nullable<bool> connectNogingToExternalWallEndStud = null;
        /// <summary>
        /// Defaults to true; copied per instance by SetInstanceParameterFields.
        /// </summary>
        private bool _connectLongNoggingToInternalOpeningElement = true;

        public bool ConnectLongNoggingToInternalOpeningElement { get { return _connectLongNoggingToInternalOpeningElement; } set { _connectLongNoggingToInternalOpeningElement = value; } }

        /// <summary>
        /// XmlIgnore, so it is false after a load. GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES is fed
        /// from CreateSameAssembliesForEqualFrames, not from this property.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool CreateSameAssemblies { get { return _createSameAssemblies; } set { _createSameAssemblies = value; } }

        /// <summary>
        /// Becomes GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES. Under the wood tool
        /// SetSettingsToStaticFields overwrites that global with false right afterwards.
        /// </summary>
        public bool ExtendAnalyticalLines { get { return _extendAnalyticalLines; } set { _extendAnalyticalLines = value; } }



        /// <summary>
        /// Defaults to StructuralType.Beam and is forwarded to GLOBAL_SETTINGS.STRUCTURAL_TYPE.
        /// </summary>
        public StructuralType STRUCTURAL_TYPE { get { return _STRUCTURAL_TYPE; } set { _STRUCTURAL_TYPE = value; } }

        /// <summary>
        /// Reading normalizes DoNotRotate to None and stores the result. For example, set
        /// DoNotRotate, then read: the getter returns None and the field now holds None, so Persist
        /// and SetInstanceParameterFields never pass on DoNotRotate.
        /// </summary>
        public RightSideRotateType RIGHT_SIDE_ROTATE_TYPE { get { if (_RIGHT_SIDE_ROTATE_TYPE == RightSideRotateType.DoNotRotate) { _RIGHT_SIDE_ROTATE_TYPE = RightSideRotateType.None; } return _RIGHT_SIDE_ROTATE_TYPE; } set { _RIGHT_SIDE_ROTATE_TYPE = value; } }

        /// <summary>
        /// Starts as Flip. InitValuesByToolType writes Rotate here directly on the steel tool,
        /// which skips the setter.
        /// </summary>
        private RightSideRotateType _RIGHT_SIDE_ROTATE_TYPE = RightSideRotateType.Flip;

        /// <summary>
        /// Plain flag; copied per instance by SetInstanceParameterFields.
        /// </summary>
        public bool WriteLeftRightToRightSideRotateType { get { return _writeLeftRightToRightSideRotateType; } set { _writeLeftRightToRightSideRotateType = value; } }
        private bool _writeLeftRightToRightSideRotateType = false;
        /// <summary>
        /// Public field behind AutoAllignCriplesWithNearestLeftStud. Being public, it is also
        /// serialized under its own name.
        /// </summary>
        public bool _autoAllignCriplesWithNearestLeftStud = false;
        private bool _vJoinPanelsLengthenLShorthenF = false;
        /// <summary>
        /// This flag and the next are forwarded to GLOBAL_SETTINGS properties with the same names;
        /// both default to true.
        /// </summary>
        public bool CreatePartsWithFrameCommand { get; set; } = true;
        public bool AddDetailsWithFrameCommand { get; set; } = true;
        public bool UseShortUpdateWerePossible { get; set; } = true;
        /// <summary>
        /// Defaults to Move; copied per instance by SetInstanceParameterFields.
        /// </summary>
        public ElementIntersectsBoundingBoxResolveType ElementIntersectsBboxResolveType { get; set; } = ElementIntersectsBoundingBoxResolveType.Move;
        /// <summary>
        /// When true, SetSettingsToStaticFields sets GLOBAL_SETTINGS.START_FRAME_COPY_TRIGGER and
        /// registers FrameCopyTriggerUpdater with the document's add-in id.
        /// </summary>
        public bool AutoFixFrameCopies { get; set; } = true;

        /// <summary>
        /// SetSettingsToStaticFields overwrites this and the next property with true before it uses
        /// them. Its two insert-method globals therefore always receive false, whatever was loaded.
        /// </summary>
        public bool UseStandartInertMethodVERTICAL { get { return _useStandartInertMethodVERTICAL; } set { _useStandartInertMethodVERTICAL = value; } }
        public bool UseStandartInertMethodTOP_BOTTOM { get { return _useStandartInertMethodTOP_BOTTOM; } set { _useStandartInertMethodTOP_BOTTOM = value; } }
        /// <summary>
        /// Backing fields for CutBeams, CopeBeams, UpdateBeforeModify and CopingDistance; cutting
        /// is on by default and coping is off.
        /// </summary>
        bool _cutBeams = true;


        bool _copeBeams = false;
        bool _updateBeforeModify = false;


        /// <summary>
        /// Coping distance starts at zero until the file or a caller sets it.
        /// </summary>
        double _copingDistance = 0;

        public bool CutBeams { get { return _cutBeams; } set { _cutBeams = value; } }
        public double CopingDistance { get { return _copingDistance; } set { _copingDistance = value; } }
        public bool UpdateBeforeModify
        {
            get
            {
                return _updateBeforeModify;
            }

            set
            {
                _updateBeforeModify = value;

            }
        }

        /// <summary>
        /// Reads return false whenever EnableFormulasForWoodElements is true, whatever _copeBeams
        /// holds. The read-only UseCopingOrCutting below reads this getter, so with formulas on it
        /// reduces to CutBeams. Example: copeBeams true, cutBeams false, formulas on gives false.
        /// </summary>
        public bool CopeBeams { get { if (EnableFormulasForWoodElements == true) { return false; } else return _copeBeams; } set { _copeBeams = value; } }
        /// <summary>
        /// USE_COPING_OR_CUTTING
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool UseCopingOrCutting { get { if (CopeBeams == true || CutBeams == true) { return true; } else return false; } }

        /// <summary>
        /// Backing field for CutTopBottomPlates; off by default.
        /// </summary>
        bool _cutTopBottomPlates = false;
        /// <summary>
        /// This flag and the next are only copied per instance by SetInstanceParameterFields.
        /// </summary>
        public bool JoinsAreToOwnLocationPoint { get; set; }
        public bool ConsiderJoinsInOnElementBoundsAsCrossing { get; set; }
        public bool CutTopBottomPlates { get { return _cutTopBottomPlates; } set { _cutTopBottomPlates = value; } }

        /// <summary>
        /// Backing field for the XmlIgnore CreateSameAssemblies, so its value is never persisted.
        /// </summary>
        bool _createSameAssemblies = false;
        /// <summary>
        /// LENGHTEN ANALITICAL LINES
        /// </summary>
        bool _extendAnalyticalLines = false;
        /// <summary>
        /// Backing fields for the two insert-method properties; SetSettingsToStaticFields sets both
        /// to true.
        /// </summary>
        bool _useStandartInertMethodVERTICAL = false;
        bool _useStandartInertMethodTOP_BOTTOM = false;
        /// <summary>
        /// Backing field for STRUCTURAL_TYPE; Beam by default.
        /// </summary>
        StructuralType _STRUCTURAL_TYPE = StructuralType.Beam;
        /// <summary>
        /// Backing fields with their defaults for the tree, connection-detail, header and
        /// plate-join switches below.
        /// </summary>
        bool _openAllSettings = false;
        bool _FlipHandForStructuralConnection = true;
        bool _FilterDetailsByMaterial = false;
        bool _connectHeadersToInternalKingStuds = true;
        bool _connectTopSupportHeadersToInternalKingStuds = true;
        bool _joinTopBottomPlateToSideWithEndPoints = true;


        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.OPEN_ALL_TREE.
        /// </summary>
        public bool OpenAllSettings { get { return _openAllSettings; } set { _openAllSettings = value; } }
        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.DETAILS_FLIP_HAND. The parameterized constructor sets it to
        /// true.
        /// </summary>
        public bool FlipHandForStructuralConnection { get { return _FlipHandForStructuralConnection; } set { _FlipHandForStructuralConnection = value; } }

        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.DETAILS_FILTER_TYPES_BY_MATERIAL.
        /// </summary>
        public bool FilterDetailsByMaterial { get { return _FilterDetailsByMaterial; } set { _FilterDetailsByMaterial = value; } }

        /// <summary>
        /// InitValuesByToolType sets this to false on the steel tool and to true otherwise. After a
        /// load that only happens when DissallowJoins was null, so a saved value normally survives.
        /// </summary>
        public bool ConnectHeadersToInternalKingStuds
        {
            get
            {
                return _connectHeadersToInternalKingStuds;
            }
            set
            {
                _connectHeadersToInternalKingStuds = value;
            }
        }

        /// <summary>
        /// Set together with ConnectHeadersToInternalKingStuds by InitValuesByToolType: false on
        /// steel, true otherwise.
        /// </summary>
        public bool ConnectTopSupportHeadersToInternalKingStuds
        {
            get
            {
                return _connectTopSupportHeadersToInternalKingStuds;
            }
            set
            {
                _connectTopSupportHeadersToInternalKingStuds = value;
            }
        }

        /// <summary>
        /// This flag and the next two are copied per instance by SetInstanceParameterFields.
        /// </summary>
        public bool SelectTopSupportConfigurationByCombinedJoinedOpeningWidth { get; set; }
        public bool SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth { get; set; }
        public bool SelectHeaderConfigurationByCombinedJoinedOpeningWidth { get; set; }
        public bool AllowBraceAnOpeningIntersection { get; set; }
        /// <summary>
        /// Reference type; SetInstanceParameterFields makes both instances share one
        /// NoggingToPlateLimits object.
        /// </summary>
        public NoggingToPlateLimits NoggingToPlateLimits { get; set; } = new NoggingToPlateLimits();

        public bool ReintersectStudsWithPlatesSolids { get; set; }

        /// <summary>
        /// Obsolete and XmlIgnore, so it is never saved; nothing in this class reads it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Obsolete]
        public bool PlaceStudsByContainers { get; set; }

        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE. Both the parameterized
        /// constructor and the field default set it to true.
        /// </summary>
        public bool JoinTopBottomPlateToSideWithEndPoints { get { return _joinTopBottomPlateToSideWithEndPoints; } set { _joinTopBottomPlateToSideWithEndPoints = value; } }

        /// <summary>
        /// Null means unset. Init and SetSettingsToStaticFields fill these two when they are null.
        /// </summary>
        System.Nullable<bool> _mitterTopBottomPlates = null;
        System.Nullable<bool> _mitterSideStudPlates = null;

        /// <summary>
        /// Backing fields for FindTypesById and AllowToCreateNewTypes.
        /// </summary>
        bool findTypesById = false;
        bool allowToCreateNewTypes = false;
        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID.
        /// </summary>
        public bool FindTypesById { get { return findTypesById; } set { findTypesById = value; } }

        /// <summary>
        /// Under the wood tool the getter returns true whatever is stored. Persist serializes
        /// through the getter, so saving under that tool writes true to the file even when the
        /// field is false.
        /// </summary>
        public bool AllowToCreateNewTypes
        {
            get
            {
                if (GLOBAL_STATE.IsWoodTool()) { return true; }
                return allowToCreateNewTypes;
            }
            set { allowToCreateNewTypes = value; }
        }

        /// <summary>
        /// Forwarded to the GLOBAL_SETTINGS property of the same name.
        /// </summary>
        public bool AutomaticallyLoadTypesByNameFromLibrary { get; set; }
        /// <summary>
        /// GLOBAL_SETTINGS.AutomaticallyCreateNewTypes is fed from AllowToCreateNewTypes, not from
        /// this property.
        /// </summary>
        public bool AutomaticallyCreateNewTypes { get; set; }
        public bool NumberTopBottomPlates { get; set; } = true;
        private bool _calculateDL = true;

        public bool CalculateDL
        {
            get
            {
                return true;
            }
            set
            {
                _calculateDL = value;
            }
        }

        /// <summary>
        /// On a roof the getter returns false, even when the field is null. Null checks made
        /// through this property, as in Init and SetSettingsToStaticFields, therefore never fire
        /// there, and the field can stay null while a roof is active.
        /// </summary>
        public System.Nullable<bool> MitterTopBottomPlates
        {
            get
            {
                if (GLOBAL_STATE.IsRoof())
                {
                    return false;
                }
                return _mitterTopBottomPlates;
            }
            set { _mitterTopBottomPlates = value; }
        }


        /// <summary>
        /// Defaults to true. It is the value returned outside roof and wall, and the
        /// ApplyMitterOffToWallToolMitterTopBottomPlates setter overwrites it.
        /// </summary>
        public bool ApplyMitterOffToNotWallToolMitterTopBottomPlates { get; set; } = true;

        [System.Xml.Serialization.XmlIgnore]
        public bool MoveHeaderIfHeaderFrameExists { get; set; } = false;

        public bool DoNotMiterPlatesIfNoBeams { get; set; } = false;

        /// <summary>
        /// Value used only when GLOBAL_STATE.IsWall() is true and IsRoof() is false.
        /// </summary>
        private bool _applyMitterOffToWallToolMitterTopBottomPlates;

        /// <summary>
        /// The value depends on the tool: roof gives true, wall gives the wall field, and anything
        /// else gives ApplyMitterOffToNotWallToolMitterTopBottomPlates. Example: wall field false
        /// and non-wall flag true, read under a wall tool, gives false; under a roof, true.
        /// </summary>
        public bool ApplyMitterOffToWallToolMitterTopBottomPlates
        {
            get
            {
                if (GLOBAL_STATE.IsRoof())
                {
                    return true;
                }
                else if (GLOBAL_STATE.IsWall())
                {
                    return _applyMitterOffToWallToolMitterTopBottomPlates;
                }
                return ApplyMitterOffToNotWallToolMitterTopBottomPlates;
            }
            set
            {
                // The chained assignment stores the same value in both the wall field and the
                // non-wall property. Any earlier difference between the two is lost on every set.
                _applyMitterOffToWallToolMitterTopBottomPlates = ApplyMitterOffToNotWallToolMitterTopBottomPlates = value;
            }
        }

        /// <summary>
        /// Null means unset; Init and SetSettingsToStaticFields fill it with false.
        /// </summary>
        public System.Nullable<bool> MitterSideStudPlates { get { return _mitterSideStudPlates; } set { _mitterSideStudPlates = value; } }

        /// <summary>
        /// Perpendicular splitting of top and bottom plates is on by default and automatic
        /// splitting is off.
        /// </summary>
        private bool splitTopBottomPlatesPerpendicular = true;
        private bool splitTopBottomPlatesAutomatically = false;
        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.SPLIT_TOP_BOTTOM_PLATE_PERPENDICULAR.
        /// </summary>
        public bool SplitTopBottomPlatesPerpendicular
        {
            get
            {
                return splitTopBottomPlatesPerpendicular;
            }
            set
            {
                splitTopBottomPlatesPerpendicular = value;
            }
        }

        public bool SplitTopBottomPlatesAutomatically
        {
            get
            {
                return splitTopBottomPlatesAutomatically;
            }
            set
            {
                splitTopBottomPlatesAutomatically = value;
            }
        }

        /// <summary>
        /// Null until Init gives these a value based on the unit type. The second one is set to 1
        /// in both unit branches.
        /// </summary>
        System.Nullable<double> _maximumLegthOfTimber = null;
        System.Nullable<double> _maximumLegthOfTimberSplitLenthen = null;

        /// <summary>
        /// Init fills this before MaximumLengthOfTimberForTopCoverBottomPad, which copies it when
        /// unset.
        /// </summary>
        public System.Nullable<double> MaximumLegthOfTimber { get { return _maximumLegthOfTimber; } set { _maximumLegthOfTimber = value; } }

        /// <summary>
        /// Hidden from the debugger's variable view; inspect the property instead.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        System.Nullable<double> _maximumLengthOfTimberForTopCoverBottomPad = null;
        /// <summary>
        /// When unset, Init copies MaximumLegthOfTimber into it, so both start equal until one is
        /// changed.
        /// </summary>
        public System.Nullable<double> MaximumLengthOfTimberForTopCoverBottomPad
        {
            get { return _maximumLengthOfTimberForTopCoverBottomPad; }
            set { _maximumLengthOfTimberForTopCoverBottomPad = value; }
        }

        public System.Nullable<double> MaximumLegthOfTimberSplitLenthen { get { return _maximumLegthOfTimberSplitLenthen; } set { _maximumLegthOfTimberSplitLenthen = value; } }

        /// <summary>
        /// Copied per instance along with SplitTopBottomPlatesFromSameSide and
        /// MinimumLegthOfTimberSplit.
        /// </summary>
        public double SplitStudGap { get; set; }
        public bool SplitTopBottomPlatesFromSameSide { get; set; }
        /// <summary>
        /// Starts at zero; it is not filled by Init.
        /// </summary>
        double _minimumLegthOfTimberSplit = 0;
        public double MinimumLegthOfTimberSplit { get { return _minimumLegthOfTimberSplit; } set { _minimumLegthOfTimberSplit = value; } }

        /// <summary>
        /// The trimmer minimum lengths below default to MinimalCripleCutLength in Init when null.
        /// </summary>
        System.Nullable<double> minimalTopTrimmerCutLength = null;
        public System.Nullable<double> MinimalTopTrimmerCutLength
        {
            get { return minimalTopTrimmerCutLength; }
            set { minimalTopTrimmerCutLength = value; }
        }

        System.Nullable<double> minimalBottomTrimmerCutLength = null;
        public System.Nullable<double> MinimalBottomTrimmerCutLength
        {
            get { return minimalBottomTrimmerCutLength; }
            set { minimalBottomTrimmerCutLength = value; }
        }

        /// <summary>
        /// Null until Init fills it by unit type; nogging, stud, trimmer and bottom-cripple
        /// minimums then take their defaults from it.
        /// </summary>
        System.Nullable<double> minimalCripleCutLength = null;
        /// <summary>
        /// Starts true; Init also copies it into DeleteTrimmerStudsIfLenthLessThenMinimal when the
        /// trimmer flag is null.
        /// </summary>
        private bool _deleteCrippleStudsIfLenthLessThenMinimal = true;
        System.Nullable<bool> _autoAllignCripplesWithStuds = null;
        System.Nullable<bool> _recalculateFirstLastStudSpacing = null;
        /// <summary>
        /// Starts true rather than null. Init's fallback to the cripple flag therefore only applies
        /// when the stored value is null.
        /// </summary>
        System.Nullable<bool> _deleteTrimmerStudsIfLenthLessThenMinimal = true;
        bool _allowFirstLastSpacingBiggerThenStudSpacing = true;

        /// <summary>
        /// Backing field for MinimalBottomCripleCutLength; Init copies MinimalCripleCutLength into
        /// it when null.
        /// </summary>
        System.Nullable<double> minimalBottomCripleCutLength = null;
        bool _cutOnlyWithSameFrameBeams = false;
        bool _increaseSpeedOfFramingAndUpdating = false;
        /// <summary>
        /// Used by GetMinimalDistanceWithDeleteSetting for TopCrippleStud, but only while
        /// DeleteCrippleStudsIfLenthLessThenMinimal is true.
        /// </summary>
        public System.Nullable<double> MinimalCripleCutLength
        {
            get { return minimalCripleCutLength; }
            set { minimalCripleCutLength = value; }
        }

        /// <summary>
        /// Used for BottomCripleStud under the same delete flag as the top cripple length.
        /// </summary>
        public System.Nullable<double> MinimalBottomCripleCutLength
        {
            get { return minimalBottomCripleCutLength; }
            set { minimalBottomCripleCutLength = value; }
        }

        /// <summary>
        /// Governs whether GetMinimalDistanceWithDeleteSetting returns the trimmer minimums. Its
        /// .Value is read there, so a null value drops to the 0.005 fallback.
        /// </summary>
        public System.Nullable<bool> DeleteTrimmerStudsIfLenthLessThenMinimal
        {
            get
            {
                return _deleteTrimmerStudsIfLenthLessThenMinimal;
            }
            set
            {
                _deleteTrimmerStudsIfLenthLessThenMinimal = value;
            }
        }

        /// <summary>
        /// Returned by GetMinimalDistanceWithDeleteSetting for plates, top covers and bottom pads;
        /// it is not filled by Init.
        /// </summary>
        public double MinimalPlateLength { get; set; } = 0;

        /// <summary>
        /// These three backing fields are hidden from the debugger; read them through their
        /// properties.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        System.Nullable<double> _minimalNoggingCutLength = null;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        System.Nullable<double> _minimalStudCutLength = null;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        System.Nullable<double> _maximumNoggingCutLength = null;



        /// <summary>
        /// Init defaults MinimalNoggingCutLength to MinimalCripleCutLength; MaximumNoggingCutLength
        /// gets its own value by unit type.
        /// </summary>
        public System.Nullable<double> MinimalNoggingCutLength { get => _minimalNoggingCutLength; set => _minimalNoggingCutLength = value; }
        public System.Nullable<double> MaximumNoggingCutLength { get => _maximumNoggingCutLength; set => _maximumNoggingCutLength = value; }
        public bool SplitNoggingAtStud { get; set; }
        /// <summary>
        /// Init defaults this to MinimalNoggingCutLength, so with nothing saved, stud, nogging and
        /// cripple minimums are all equal.
        /// </summary>
        public System.Nullable<double> MinimalStudCutLength { get => _minimalStudCutLength; set => _minimalStudCutLength = value; }
        /// <summary>
        /// These four flags are copied per instance by SetInstanceParameterFields.
        /// </summary>
        public bool ReactIfFrameHostTopIsAttachedExteriorWall { get; set; }
        public bool ReactIfFrameHostTopIsAttachedInteriorWall { get; set; }
        public bool ReactIfFrameHostBottomIsAttachedExteriorWall { get; set; }
        public bool ReactIfFrameHostBottomIsAttachedInteriorWall { get; set; }
        /// <summary>
        /// Null marks settings that never went through the tool-type defaults.
        /// CheckAndFixToolSettingsCompatability runs InitValuesByToolType only in that case, and
        /// Init then sets it: true on steel, false otherwise.
        /// </summary>
        public System.Nullable<bool> DissallowJoins { get { return dissallowJoins; } set { dissallowJoins = value; } }

        private System.Nullable<bool> dissallowJoins = null;
        public bool CopyParametersFromHost { get; set; }
        /// <summary>
        /// Forwarded to HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations.
        /// </summary>
        public bool FrameLayersByBottomFace { get; set; }

        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.CopyMaterialFromLayerToElements.
        /// </summary>
        public bool CopyMaterialFromLayerToElements { get; set; }
        public bool FrameLayersByCurrentLayerProfile { get { return _frameLayersByCurrentLayerProfile; } set { _frameLayersByCurrentLayerProfile = value; } }
        /// <summary>
        /// Defaults to None; copied per instance by SetInstanceParameterFields.
        /// </summary>
        public TopBottomPlateOnFacePlaneRotation RotatePlateByHostFace { get; set; } = TopBottomPlateOnFacePlaneRotation.None;
        bool _useAdditionalFormulasRoof = true;

        public bool UseAdditionalFormulasRoof
        {
            get
            {

                return true;
            }
            set
            {
                _useAdditionalFormulasRoof = value;
            }
        }

        /// <summary>
        /// When false, GetMinimalDistanceWithDeleteSetting skips the cripple minimums for top and
        /// bottom cripple studs.
        /// </summary>
        public bool DeleteCrippleStudsIfLenthLessThenMinimal { get { return _deleteCrippleStudsIfLenthLessThenMinimal; } set { _deleteCrippleStudsIfLenthLessThenMinimal = value; } }

        /// <summary>
        /// Init leaves this null-free: true only for a wall frame with IMPERIAL display units,
        /// false otherwise.
        /// </summary>
        public System.Nullable<bool> AutoAllignCripplesWithStuds { get { return _autoAllignCripplesWithStuds; } set { _autoAllignCripplesWithStuds = value; } }

        /// <summary>
        /// Filled by Init under the same wall-frame and IMPERIAL rule as
        /// AutoAllignCripplesWithStuds.
        /// </summary>
        public System.Nullable<bool> RecalculateFirstLastStudSpacing { get { return _recalculateFirstLastStudSpacing; } set { _recalculateFirstLastStudSpacing = value; } }
        /// <summary>
        /// This flag and the next two are set false by both constructors. They are forwarded to
        /// ALLOW_CENTER_FOR_FREE_BOTH, ALLOW_ALLIGN_TO_SET_NEW_CENTER and CutUtils.CUT_SPLIT_FACES.
        /// </summary>
        public bool AllowCenterForFreeBoth { get; set; }
        public bool AllowAllignToSetNewCenter { get; set; }
        public bool CutFacesFroSolidSolidCut { get; set; }

        /// <summary>
        /// The alignment and inverse-cut flags are only copied per instance by
        /// SetInstanceParameterFields.
        /// </summary>
        public bool AllignWithMainFrame { get; set; }
        public bool AlignWithMainFramePhysicalElements { get; set; }
        public bool InverseTopBottomPlateCut { get; set; }

        /// <summary>
        /// SetSettingsToStaticFields writes this to both GLOBAL_SETTINGS.AllowSeparateCutsOnEnd and
        /// OpeningCutter.NewCuttingSystemForSteel.
        /// </summary>
        public bool AllowSeparateCutsOnEnd { get; set; }


        public bool AutoAllignCriplesWithNearestLeftStud { get { return _autoAllignCriplesWithNearestLeftStud; } set { _autoAllignCriplesWithNearestLeftStud = value; } }

        public bool AllowFirstLastSpacingBiggerThenStudSpacing { get { return _allowFirstLastSpacingBiggerThenStudSpacing; } set { _allowFirstLastSpacingBiggerThenStudSpacing = value; } }

        public bool VJoinPanelsLengthenLShorthenF { get { return _vJoinPanelsLengthenLShorthenF; } set { _vJoinPanelsLengthenLShorthenF = value; } }

        /// <summary>
        /// Reads mirror EnableFormulasForWoodElements. BeamCreator.AlwaysGetSlopeOnFramePlane is
        /// set from this getter in both SetSettingsToStaticFields and SetInstanceParameterFields.
        /// </summary>
        public bool AlwaysSetStartEndSlopesOnFramePlane { get { return EnableFormulasForWoodElements;   } set { _alwaysSetStartEndSlopesOnFramePlane = value; } }

        bool _alwaysSetStartEndSlopesOnFramePlane = false;


        /// <summary>
        /// The sloped and horizontal placement flags for top covers, bottom pads and plates are all
        /// copied per instance by SetInstanceParameterFields.
        /// </summary>
        public bool TopCoverAllowOnlySloped { get; set; } = false;


        /// <summary>
        /// Топ коввер може да се поставя само на хоризонтал
        /// </summary>
        public bool TopCoverAllowOnlyOnHorizontal { get; set; }

        /// <summary>
        /// Бодом пад може да се поставя само на скошени
        /// </summary>
        public bool BottomPadAllowOnlyOnSloped { get; set; }

        /// <summary>
        /// Бодом пад може да се поставя само на хоризонтал
        /// </summary>
        public bool BottomPadAllowOnlyOnHorizontal { get; set; }

        /// <summary>
        /// Топ плейт може да се поставя само на скошени линии
        /// </summary>
        public bool TopPlateAllowOnlyOnSloped { get; set; }

        /// <summary>
        /// Топ плейт може да се поставя само на хоризонтал
        /// </summary>
        public bool TopPlateAllowOnlyOnHorizontal { get; set; }

        /// <summary>
        /// Бодом плейт може да се поставя само на скошени линии
        /// </summary>
        public bool BottomPlateAllowOnlyOnSloped { get; set; }

        /// <summary>
        /// Бодом плейт може да се поставя само на хоризонтал
        /// </summary>
        public bool BottomPlateAllowOnlyOnHorizontal { get; set; }

        /// <summary>
        /// Copied per instance together with the public field RecalculateOpeningProfileAfterOffset.
        /// </summary>
        public bool EnableTopSlopedOffset { get; set; } = false;

        /// <summary>
        /// Public field, so XmlSerializer saves it like a property.
        /// </summary>
        public bool RecalculateOpeningProfileAfterOffset;



        /// <summary>
        /// Forwarded inverted: true here sets
        /// IConnectingLayerInfoFactory.UseNewLayerByPriorityDetection to false, and false sets it
        /// to true.
        /// </summary>
        public bool UseOldLayerJoiner { get; set; } = true;
        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.PartAssemblyIncludePartFromOtherLayerIfOverlapByPercentage;
        /// the default is 0.7.
        /// </summary>
        public double PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage { get; set; } = 0.7;

        public bool TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound { get; set; } = true;

        /// <summary>
        /// SetSettingsToStaticFields stores the result of ObjectCopier.CloneXML of this object in
        /// GLOBAL_SETTINGS, not this instance itself.
        /// </summary>
        public ResolveFramingQuestionsOptions ResolveFramingQuestions { get; set; } = new ResolveFramingQuestionsOptions();
        /// <summary>
        /// Reference type; SetInstanceParameterFields makes the target share the source's
        /// StudsBetweenOpeningOptions object.
        /// </summary>
        public StudsBetweenOpeningOptions StudsBetweenOpeningOptions { get; set; } = new StudsBetweenOpeningOptions();
        bool _enableMainAssemblyAndCopiesSystem = false;
        public bool EnableMainAssemblyAndCopiesSystem
        {
            get
            {
                return false;
            }
            set
            {
                _enableMainAssemblyAndCopiesSystem = value;
            }
        }

        /// <summary>
        /// When true, CopeBeams reads false, ZJustification reads Origin and
        /// AlwaysSetStartEndSlopesOnFramePlane reads true.
        /// </summary>
        public bool EnableFormulasForWoodElements { get; set; }
        bool _recalculateVConnections = true;
        public bool RecalculateVConnections
        {
            get
            {
                return true;
            }
            set
            {
                _recalculateVConnections = value;
            }
        }

        /// <summary>
        /// This flag and the next are each written to both RoofUtilities and FloorUtils, so roof
        /// and floor framing share one span-direction setting.
        /// </summary>
        public bool FrameRoofBySpanDirection { get; set; }
        public bool RotateRoofSpanDirection90DegreeClockwise { get; set; }
        /// <summary>
        /// Starts as Center. The ZJustification getter may overwrite it with Top.
        /// </summary>
        BeamZJustification _zJustification = BeamZJustification.Center;
        /// <summary>
        /// Reading writes Top into the field whenever UseTopJustificationForAllBeams is true. That
        /// change stays even after the flag turns off. With formulas on it returns Origin but keeps
        /// the field. Example: stored Center, top flag true, formulas off gives Top and stores Top.
        /// </summary>
        public BeamZJustification ZJustification
        {
            get
            {
                if (UseTopJustificationForAllBeams == true)
                {
                    _zJustification = BeamZJustification.Top;
                }

                if (EnableFormulasForWoodElements == true)
                {
                    return BeamZJustification.Origin;
                }

                return _zJustification;
            }
            set
            {
                _zJustification = value;
            }
        }

        /// <summary>
        /// XmlIgnore, so it resets to false on every load.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool WallWoodRotate180asInMetal { get; set; }
        /// <summary>
        /// The split, parts, exclude and numbering command flags here are forwarded to
        /// GLOBAL_SETTINGS properties of the same names, except the two numbering flags, which
        /// nothing in this class forwards.
        /// </summary>
        public bool SplitTopBottomPlatesWithFrameCommand { get; set; }
        public bool SplitBridgingWithFrameCommand { get; set; }
        public bool SplitStudsWithFrameCommand { get; set; }

        public bool ExcludePartWithFrameWallCommand { get; set; }
        public bool SortNumberElementsWithFrameCommand { get; set; }
        public bool SortNumberPartsWithFrameCommand { get; set; }

        public bool SplitPartsWithFrameCommand { get; set; }
        public bool CutPartHostWithFrameElements { get; set; }
        public bool DeleteCantMakeTypeErrors { get; set; }
        public bool ExcludeBuildInPlaceElementsForCncMarking { get; set; }
        public bool ActivateTypesFilter { get; set; }
        /// <summary>
        /// SetSettingsToStaticFields writes this to GLOBAL_SETTINGS.CheckForWallSweepsAndReveals
        /// and to WallSweepUtils.CheckForWallSeepsAndReveals.
        /// </summary>
        public bool CheckForWallSweepsAndReveal { get; set; }

        /// <summary>
        /// Null until first read, when the getter caches GLOBAL_STATE.IsFloorConcrete().
        /// </summary>
        System.Nullable<bool> _useTopJustificationForAllBeams = null;

        /// <summary>
        /// The first read fixes the value from the tool state at that moment, and later tool
        /// changes do not alter it. Persist reads it too, so saving also caches it.
        /// SetSettingsToStaticFields passes it to HostObjectProfileInLayer.IS_TOP_JUSTIFICATION.
        /// </summary>
        public bool UseTopJustificationForAllBeams
        {
            get
            {
                if (!_useTopJustificationForAllBeams.HasValue)
                {
                    _useTopJustificationForAllBeams = GLOBAL_STATE.IsFloorConcrete();
                }

                return _useTopJustificationForAllBeams.Value;
            }
            set { _useTopJustificationForAllBeams = value; }
        }


        /// <summary>
        /// Null until first read; the getter then caches GLOBAL_STATE.IsWoodTool().
        /// </summary>
        System.Nullable<bool> _prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset = null;
        bool _frameLayersByCurrentLayerProfile = false;


        public bool SeparateJoinedOpeningsFmModules { get; set; }
        System.Nullable<bool> _specialStudNumbering = null;
        /// <summary>
        /// On first read, caches true when GLOBAL_STATE.IsFloorConcrete() is true and false
        /// otherwise. The value then stays until set.
        /// </summary>
        public bool SpecialStudNumbering
        {
            get
            {
                if (!_specialStudNumbering.HasValue)
                {
                    if (GLOBAL_STATE.IsFloorConcrete())
                    {
                        _specialStudNumbering = true;
                    }
                    else
                    {
                        _specialStudNumbering = false;
                    }
                }
                return _specialStudNumbering.Value;
            }
            set { _specialStudNumbering = value; }
        }

        /// <summary>
        /// This property and the next two default to true and are forwarded to the matching
        /// assembly settings in GLOBAL_SETTINGS.
        /// </summary>
        public bool AddPartHostedElementsToAssembly
        {
            get
            {
                return _addPartHostedElementsToAssembly;
            }
            set
            {
                _addPartHostedElementsToAssembly = value;
            }
        }

        public bool AddFramingHostedElementsToAssembly
        {
            get
            {
                return _addFramingHostedElementsToAssembly;
            }
            set
            {
                _addFramingHostedElementsToAssembly = value;
            }
        }

        public bool CalculateAssemblyMass
        {
            get
            {
                return _calculateAssemblyMass;
            }
            set
            {
                _calculateAssemblyMass = value;
            }
        }


        bool _addPartHostedElementsToAssembly = true;
        bool _addFramingHostedElementsToAssembly = true;
        bool _calculateAssemblyMass = true;

        /// <summary>
        /// Backing field defaults to false; nothing in this class forwards it.
        /// </summary>
        public bool CutOnlyWithSameFrameBeams
        {
            get
            {
                return _cutOnlyWithSameFrameBeams;
            }
            set
            {
                _cutOnlyWithSameFrameBeams = value;
            }
        }

        public bool UseSpecialRuleForSplitPlates { get; set; }

        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.OPTIMIZATION_ENABLE_ARRAYS.
        /// </summary>
        public bool IncreaseSpeedOfFramingAndUpdating
        {
            get
            {
                return _increaseSpeedOfFramingAndUpdating;
            }
            set
            {
                _increaseSpeedOfFramingAndUpdating = value;
            }
        }

        public bool OptimizeRegenerateUsage
        {
            get => false;
            set
            {
            }
        }

        /// <summary>
        /// XmlIgnore: the override data lives only in memory and starts new after each load.
        /// </summary>
        [XmlIgnore]
        public OverrideFrameSettingsData OverideFrameSettings
        {
            get
            {
                return _overideFrameSettings;
            }

            set
            {
                _overideFrameSettings = value;
            }
        }

        /// <summary>
        /// The first read caches whether the wood tool is active, so a later tool switch does not
        /// change the value.
        /// </summary>
        public bool PrioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset
        {
            get
            {
                if (!_prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset.HasValue)
                    _prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset = GLOBAL_STATE.IsWoodTool();
                return _prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset.Value;
            }
            set
            {
                _prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset = value;
            }
        }

        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.EnableLinkToConfiguration.
        /// </summary>
        public bool EnableLinkToConfiguration { get; set; }
        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.SeparateCustomJoinConfigsByFrameType.
        /// </summary>
        public bool SeparateCustomJoinConfigsByFrameType { get; set; }
        public bool AllowHeaderToTopPlateTrimmerType { get { return true; } set { _allowHeaderToTopPlateTrimmerType = value; } }
        bool _allowHeaderToTopPlateTrimmerType = false;
        /// <summary>
        /// Feeds GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES; defaults to true.
        /// </summary>
        public bool CreateSameAssembliesForEqualFrames { get; set; } = true;
        /// <summary>
        /// Forwarded to CommonOpeningConfigurationManager.EnableCommonOpeningConfigurations.
        /// </summary>
        public bool EnableCommonOpeningConfigurations { get; set; }
        /// <summary>
        /// Forwarded to FramedHostObjectSelectionManager.AllowPartAssembliesForAllLayerTypes.
        /// </summary>
        public bool AllowPartAssembliesForAllLayerTypes { get; set; }
        /// <summary>
        /// Public field; copied per instance and saved by XmlSerializer.
        /// </summary>
        public bool ObsoleteSlopedNonSlopedPlateSettingsMigrated; 

        /// <summary>
        /// Builds a complete default set; GetConfig uses it when no file can be read. The bool
        /// parameter is not read, and only picks this overload instead of the parameterless one
        /// used for deserialization.
        /// </summary>
        public ToolSettings(bool x)
        {
            AllowCenterForFreeBoth = false;
            AllowAllignToSetNewCenter = false;
            CutFacesFroSolidSolidCut = false;
            CutBeams = true;
            CutTopBottomPlates = false;
            FlipHandForStructuralConnection = true;
            FilterDetailsByMaterial = false;
            FindTypesById = false;
            JoinTopBottomPlateToSideWithEndPoints = true;
            // A fresh default set counts as migrated; loaded files carry their own value.
            ConnectNogingToExternalWallEndStudObsoleteSettingAlreadyMigrated =true;
            // Init runs first and sets DissallowJoins; InitValuesByToolType then applies the steel
            // or non-steel header and type-creation defaults.
            Init();
            InitValuesByToolType();
        }

        /// <summary>
        /// Brings a loaded or older settings object up to date; any exception is swallowed, leaving
        /// whatever was filled so far.
        /// </summary>
        public void CheckAndFixToolSettingsCompatability()
        {
            try
            {
                // InitValuesByToolType must run before Init, because Init sets DissallowJoins and
                // would hide the missing-defaults marker.
                if (DissallowJoins == null)
                {
                    InitValuesByToolType();
                }
                // Fills every remaining null with its unit- or tool-based default.
                Init();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Steel gives Rotate for the right side, no header-to-king-stud connections, and no new
        /// type creation. Any other tool connects headers and allows type creation. The wood tool's
        /// AllowToCreateNewTypes getter returns true regardless.
        /// </summary>
        public void InitValuesByToolType()
        {
            if (GLOBAL_STATE.IsSteelTool())
            {
                // Writes the field directly, so the DoNotRotate normalization in the getter is not
                // involved.
                _RIGHT_SIDE_ROTATE_TYPE = RightSideRotateType.Rotate;
                ConnectHeadersToInternalKingStuds = false;
                ConnectTopSupportHeadersToInternalKingStuds = false;
                AllowToCreateNewTypes = false;
            }
            else
            {
                ConnectHeadersToInternalKingStuds = true;
                ConnectTopSupportHeadersToInternalKingStuds = true;
                AllowToCreateNewTypes = true;
            }
        }

        /// <summary>
        /// Used by XmlSerializer when loading. It only clears the three alignment and cut flags,
        /// leaving the remaining values to field initializers or the file.
        /// </summary>
        public ToolSettings()
        {
            AllowCenterForFreeBoth = false;
            AllowAllignToSetNewCenter = false;
            CutFacesFroSolidSolidCut = false;
        }

        /// <summary>
        /// One shared file name for GetConfig and Persist.
        /// </summary>
        static string _configXmlFileName = "FramingSettings.xml";

        /// <summary>
        /// Always returns a usable object: defaults when the file is missing, unreadable or
        /// deserializes to null, otherwise the loaded settings. Both paths pass through
        /// CheckAndFixToolSettingsCompatability.
        /// </summary>
        public static ToolSettings GetConfig()
        {
            // Fallback defaults; kept only when the deserialized object is null or the read
            // throws.
            var ts = new ToolSettings(true);

            try
            {
                // The as-cast yields null for a result of another type, which keeps the defaults.
                var configRead = BrinoNo.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(ToolSettings), _configXmlFileName) as ToolSettings;

                if (configRead != null)
                {
                    ts = configRead;
                }
            }
            catch
            {
            }

            // A loaded file has gone through only the parameterless constructor, so this step
            // fills its nulls.
            ts.CheckAndFixToolSettingsCompatability();
            return ts;
        }

        /// <summary>
        /// Fills each nullable setting that is still null with a default. The order matters: later
        /// defaults copy earlier ones. Example, imperial: MaximumLegthOfTimber 16,
        /// MaximumNoggingCutLength 165, MinimalCripleCutLength 0.0833333333, which the trimmer,
        /// bottom cripple, nogging and then stud minimums copy.
        /// </summary>
        public void Init()
        {
            // Any exception stops the remaining steps silently, so values after the failing one
            // stay null.
            try
            {
                if (MaximumLegthOfTimber == null)
                {
                    // Exact, case-sensitive match; any other unit string takes the non-imperial
                    // default.
                    if (BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibraryUnitType() == "Imperial")
                    {
                        MaximumLegthOfTimber = 16;
                    }
                    else
                    {
                        MaximumLegthOfTimber = 19.6850394;
                    }
                }

                if (MaximumNoggingCutLength == null)
                {
                    if (BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibraryUnitType() == "Imperial")
                    {
                        // Evaluates to 165.
                        MaximumNoggingCutLength = 16 * 10 + 5;
                    }
                    else
                    {
                        MaximumNoggingCutLength = 164.041995;
                    }
                }





                // Depends on MaximumLegthOfTimber having been filled just above.
                if (MaximumLengthOfTimberForTopCoverBottomPad == null)
                {
                    MaximumLengthOfTimberForTopCoverBottomPad = MaximumLegthOfTimber;
                }



                if (MaximumLegthOfTimberSplitLenthen == null)
                {
                    if (BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibraryUnitType() == "Imperial")
                    {
                        MaximumLegthOfTimberSplitLenthen = 1;
                    }
                    else
                    {
                        MaximumLegthOfTimberSplitLenthen = 1;
                    }
                }

                // Must run before the bottom-cripple, trimmer and nogging defaults, which all copy
                // this value.
                if (MinimalCripleCutLength == null)
                {
                    if (BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibraryUnitType() == "Imperial")
                    {
                        MinimalCripleCutLength = 0.0833333333;
                    }
                    else
                    {
                        MinimalCripleCutLength = 0.0820209974;
                    }
                }

                // These three copy MinimalCripleCutLength, so unset top and bottom cripple and
                // trimmer minimums start equal.
                if (MinimalBottomCripleCutLength == null)
                {
                    MinimalBottomCripleCutLength = MinimalCripleCutLength;
                }

                if (MinimalTopTrimmerCutLength == null)
                {
                    MinimalTopTrimmerCutLength = MinimalCripleCutLength;
                }


                if (MinimalBottomTrimmerCutLength == null)
                {
                    MinimalBottomTrimmerCutLength = MinimalCripleCutLength;
                }


                // Copies the non-nullable cripple delete flag.
                if (DeleteTrimmerStudsIfLenthLessThenMinimal == null)
                {
                    DeleteTrimmerStudsIfLenthLessThenMinimal = DeleteCrippleStudsIfLenthLessThenMinimal;
                }


                if (MinimalNoggingCutLength == null)
                {
                    // .Value is safe here because MinimalCripleCutLength was filled above unless
                    // an exception already ended the method.
                    MinimalNoggingCutLength = MinimalCripleCutLength.Value;
                }


                if (MinimalStudCutLength == null)
                {
                    // Chains from the nogging minimum, so an unset stud minimum inherits the
                    // cripple length through it.
                    MinimalStudCutLength = MinimalNoggingCutLength.Value;
                }


                // After this DissallowJoins is never null, so later
                // CheckAndFixToolSettingsCompatability calls skip InitValuesByToolType.
                if (DissallowJoins == null)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        DissallowJoins = true;
                    }
                    else
                    {
                        DissallowJoins = false;
                    }
                }


                // Unit source here is GLOBAL_PARAMETERS.DUT, not the component library unit type
                // used above. True only for a wall frame with IMPERIAL display units.
                if (RecalculateFirstLastStudSpacing == null)
                {
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                    {
                        if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
                        {
                            RecalculateFirstLastStudSpacing = true;
                        }
                        else
                        {
                            RecalculateFirstLastStudSpacing = false;
                        }
                    }
                    else
                    {
                        RecalculateFirstLastStudSpacing = false;
                    }
                }


                // Same rule as RecalculateFirstLastStudSpacing: true only for wall frames with
                // IMPERIAL display units.
                if (AutoAllignCripplesWithStuds == null)
                {
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                    {
                        if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
                        {
                            AutoAllignCripplesWithStuds = true;
                        }
                        else
                        {
                            AutoAllignCripplesWithStuds = false;
                        }
                    }
                    else
                    {
                        AutoAllignCripplesWithStuds = false;
                    }
                }

                // Steel gives true and every other tool false.
                if (ConnectNogingToExternalWallEndStud == null)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        ConnectNogingToExternalWallEndStud = true;
                    }
                    else
                    {
                        ConnectNogingToExternalWallEndStud = false;
                    }
                }



                // Reads through the getter, so on a roof this branch is skipped even with a null
                // field.
                if (MitterTopBottomPlates == null)
                {
                    MitterTopBottomPlates = true;
                }

                // Both tool branches assign false.
                if (MitterSideStudPlates == null)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        MitterSideStudPlates = false;
                    }
                    else
                    {
                        MitterSideStudPlates = false;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes the whole object, getters included, to the shared file. Any failure is swallowed,
        /// so the caller is not told when a save fails.
        /// </summary>
        public void Persist()
        {
            try
            {
                BrinoNo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(this, _configXmlFileName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pushes these settings into GLOBAL_SETTINGS and other static switches for the given
        /// document. It may persist defaults and registers the frame-copy updater. An exception
        /// part way through leaves the remaining statics with their previous values.
        /// </summary>
        public void SetSettingsToStaticFields(Document doc)
        {
            try
            {
                // Forces both standard insert methods on before their inverted values are
                // forwarded below.
                UseStandartInertMethodTOP_BOTTOM = true;
                UseStandartInertMethodVERTICAL = true;
                GLOBAL_SETTINGS.SeparateCustomJoinConfigsByFrameType = SeparateCustomJoinConfigsByFrameType;
                GLOBAL_SETTINGS.Rotate180StudVisibleInWoodTools = Rotate180StudVisibleInWoodTools;
                GLOBAL_SETTINGS.ALLOW_GENERIC_MODEL = AllowGenericModelsInTypesList;
                BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration.CommonOpeningConfigurationManager.EnableCommonOpeningConfigurations = EnableCommonOpeningConfigurations;


                // With both properties forced to true just above, these two globals always receive
                // false.
                GLOBAL_SETTINGS.USE_SOLTEVIO_INSERT_METHOD = !UseStandartInertMethodVERTICAL;
                GLOBAL_SETTINGS.USE_KIRILL_INSERT_METHOD_TOP_BOTTOM = !UseStandartInertMethodTOP_BOTTOM;
                GLOBAL_SETTINGS.STRUCTURAL_TYPE = STRUCTURAL_TYPE;
                GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES = ExtendAnalyticalLines;
                GLOBAL_SETTINGS.OPEN_ALL_TREE = OpenAllSettings;
                GLOBAL_SETTINGS.DETAILS_FLIP_HAND = FlipHandForStructuralConnection;
                GLOBAL_SETTINGS.DETAILS_FILTER_TYPES_BY_MATERIAL = FilterDetailsByMaterial;
                GLOBAL_SETTINGS.INCLUDE_FRAME_HOST_TO_ASSEMBLY = AddFrameHostToAssembly;
                GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES = CreateSameAssembliesForEqualFrames;
                GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID = FindTypesById;
                GLOBAL_SETTINGS.TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE = JoinTopBottomPlateToSideWithEndPoints;
                GLOBAL_SETTINGS.SPLIT_TOP_BOTTOM_PLATE_PERPENDICULAR = SplitTopBottomPlatesPerpendicular;

                // Must follow the LENGTHEN_ANALYTICAL_LINES assignment, so the wood tool's false
                // wins over ExtendAnalyticalLines.
                if (GLOBAL_STATE.IsWoodTool())
                {
                    GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES = false;
                }

                // Feeds from AllowToCreateNewTypes, so the wood tool always receives true.
                GLOBAL_SETTINGS.AutomaticallyCreateNewTypes = AllowToCreateNewTypes;

                // Filling a null here also saves the whole object to the file straight away.
                if (MitterTopBottomPlates == null)
                {
                    MitterTopBottomPlates = true;
                    Persist();
                }

                // Same fill-and-save pattern; both branches write false.
                if (MitterSideStudPlates == null)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        MitterSideStudPlates = false;
                    }
                    else
                    {
                        MitterSideStudPlates = false;
                    }
                    Persist();
                }

                GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH = AllowCenterForFreeBoth;
                GLOBAL_SETTINGS.ALLOW_ALLIGN_TO_SET_NEW_CENTER = AllowAllignToSetNewCenter;
                CutUtils.CUT_SPLIT_FACES = CutFacesFroSolidSolidCut;
                // The core-layer global is fed from AddMainFramePartToAssembly.
                GLOBAL_SETTINGS.ADD_CORE_LAYERS_TO_ASSEMBLY = AddMainFramePartToAssembly;
                GLOBAL_SETTINGS.ADD_PART_HOSTED_ELEMENTS_TO_ASSEMBLY = AddPartHostedElementsToAssembly;
                GLOBAL_SETTINGS.ADD_FRAMEHOST_HOSTED_ELEMENTS_TO_ASSEMBLY = AddFramingHostedElementsToAssembly;
                GLOBAL_SETTINGS.CALCULATE_ASSEMBLY_MASS = CalculateAssemblyMass;
                GLOBAL_SETTINGS.PartAssemblyIncludePartFromOtherLayerIfOverlapByPercentage = PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage;

                GLOBAL_SETTINGS.ADD_INSERTS_TO_ASSEMBLY = AddInsertsToAssembly;
                GLOBAL_SETTINGS.CALCULATE_INSERTS_MASS = CalculateInsertsMass;
                // Reading this getter may cache the concrete-floor default for the first time.
                HostObjectProfileInLayer.IS_TOP_JUSTIFICATION = UseTopJustificationForAllBeams;
                GLOBAL_SETTINGS.START_FRAME_COPY_TRIGGER = AutoFixFrameCopies;

                // Registration happens only when the trigger is on; turning it off here does not
                // unregister anything.
                if (GLOBAL_SETTINGS.START_FRAME_COPY_TRIGGER)
                    FrameCopyTriggerUpdater.RegisterUpdater(doc.Application.ActiveAddInId);

                GLOBAL_SETTINGS.EnableMainAssemblyAndCopiesMode = EnableMainAssemblyAndCopiesSystem;
                // Applies optional dynamic assembly settings only when that global object exists,
                // passing this instance and the document.
                if (GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS != null)
                {
                    GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS.ApplyDynamicSettings(this, doc);
                }

                GLOBAL_SETTINGS.OPTIMIZATION_ENABLE_ARRAYS = IncreaseSpeedOfFramingAndUpdating;
                GLOBAL_SETTINGS.OPTIMIZATION_REGENERATE = OptimizeRegenerateUsage;


                // Inverted mapping: the old joiner flag switches the new priority detection off.
                BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.IConnectingLayerInfoFactory.UseNewLayerByPriorityDetection = !UseOldLayerJoiner;
                BrinoNo.ElementUtils.HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations = FrameLayersByBottomFace;
                // The global receives the CloneXML result, not the ResolveFramingQuestions
                // instance itself.
                GLOBAL_SETTINGS.ResolveFramingQuestions = BrinoNo.Revit.FramingExtensions4D.Classes.Utils.ObjectCopier.CloneXML<ResolveFramingQuestionsOptions>(ResolveFramingQuestions);


                GLOBAL_SETTINGS.AddDetailsWithFrameCommand = AddDetailsWithFrameCommand;
                GLOBAL_SETTINGS.SplitTopBottomPlatesWithFrameCommand = SplitTopBottomPlatesWithFrameCommand;
                GLOBAL_SETTINGS.SplitBridgingWithFrameCommand = SplitBridgingWithFrameCommand;
                GLOBAL_SETTINGS.CreatePartsWithFrameCommand = CreatePartsWithFrameCommand;
                GLOBAL_SETTINGS.SplitStudsWithFrameCommand = SplitStudsWithFrameCommand;
                GLOBAL_SETTINGS.SplitPartsWithFrameCommand = SplitPartsWithFrameCommand;
                GLOBAL_SETTINGS.ExcludePartWithFrameWallCommand = ExcludePartWithFrameWallCommand;
                GLOBAL_SETTINGS.UseShortUpdateWerePossible = UseShortUpdateWerePossible;

                GLOBAL_SETTINGS.EnableLinkToConfiguration = EnableLinkToConfiguration;
                GLOBAL_SETTINGS.ActivateTypesFilter = ActivateTypesFilter;
                GLOBAL_SETTINGS.CheckForWallSweepsAndReveals = CheckForWallSweepsAndReveal;
                // The same sweep-and-reveal flag goes to two separate statics.
                WallSweepUtils.CheckForWallSeepsAndReveals = CheckForWallSweepsAndReveal;
                GLOBAL_SETTINGS.DeleteCantMakeTypeErrors = DeleteCantMakeTypeErrors;


                GLOBAL_SETTINGS.ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio = ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio;
                GLOBAL_SETTINGS.ExcludeBuildInPlaceElementsForCncMarking = ExcludeBuildInPlaceElementsForCncMarking;
                GLOBAL_SETTINGS.CopyMaterialFromLayerToElements = CopyMaterialFromLayerToElements;

                // Created per call for the document and handed this object so it can migrate the
                // virtual-layer settings.
                var virtualLayerSettingsManager = new ProjectVirtualLayerSettingsManager(doc);
                virtualLayerSettingsManager.MigrateSettingsFromDepricatedToolSettings(this);
                BrinoNo.ElementUtils.RoofUtilities.SearchForHostedLineBasedSpanDirectionElement = FrameRoofBySpanDirection;
                BrinoNo.ElementUtils.RoofUtilities.RotateRoofSpanDirection90DegreeClockwise = RotateRoofSpanDirection90DegreeClockwise;
                BrinoNo.ElementUtils.FloorUtils.SearchForHostedLineBasedSpanDirectionElement = FrameRoofBySpanDirection;
                BrinoNo.ElementUtils.FloorUtils.RotateRoofSpanDirection90DegreeClockwise = RotateRoofSpanDirection90DegreeClockwise;

                // Reads the getter, which mirrors EnableFormulasForWoodElements.
                Classes.Utils.BeamCreator.AlwaysGetSlopeOnFramePlane = AlwaysSetStartEndSlopesOnFramePlane;

                GLOBAL_SETTINGS.AutomaticallyLoadTypesByNameFromLibrary = AutomaticallyLoadTypesByNameFromLibrary;
                GLOBAL_SETTINGS.AllowHeaderToTopPlateTrimmerTypeInSimpleOpenings = AllowHeaderToTopPlateTrimmerType;

                FramedHostObjectSelectionManager.AllowPartAssembliesForAllLayerTypes = AllowPartAssembliesForAllLayerTypes;


                GLOBAL_SETTINGS.AllowSeparateCutsOnEnd = AllowSeparateCutsOnEnd;
                // The same flag also selects OpeningCutter.NewCuttingSystemForSteel.
                Classes.Framing.Update.Cut.OpeningCutter.NewCuttingSystemForSteel = AllowSeparateCutsOnEnd;

            }
            catch { }
        }

        /// <summary>
        /// Overwrites this object's per-instance subset with the values of instanceSettings, which
        /// must not be null. Reference-type options are assigned by reference, not copied. Getters
        /// on the source apply their tool-dependent rules, so the stored values are the ones read
        /// at copy time.
        /// </summary>
        public void SetInstanceParameterFields(ToolSettings instanceSettings)
        {
            ObsoleteSlopedNonSlopedPlateSettingsMigrated = instanceSettings.ObsoleteSlopedNonSlopedPlateSettingsMigrated;
            // After this both objects share one StudsBetweenOpeningOptions instance.
            StudsBetweenOpeningOptions = instanceSettings.StudsBetweenOpeningOptions;
            CutPartHostWithFrameElements = instanceSettings.CutPartHostWithFrameElements;
            CutNoggingsWithOpenings = instanceSettings.CutNoggingsWithOpenings;
            CutBeams = instanceSettings.CutBeams;
            CutNonSteepedRidges = instanceSettings.CutNonSteepedRidges;

            CutTopBottomPlates = instanceSettings.CutTopBottomPlates;
            FrameLayersByCurrentLayerProfile = instanceSettings.FrameLayersByCurrentLayerProfile;
            RotatePlateByHostFace = instanceSettings.RotatePlateByHostFace;
            UseAdditionalFormulasRoof = instanceSettings.UseAdditionalFormulasRoof;

            InverseTopBottomPlateCut = instanceSettings.InverseTopBottomPlateCut;
            JoinsAreToOwnLocationPoint = instanceSettings.JoinsAreToOwnLocationPoint;
            ConsiderJoinsInOnElementBoundsAsCrossing = instanceSettings.ConsiderJoinsInOnElementBoundsAsCrossing;
            RecalculateFirstLastStudSpacing = instanceSettings.RecalculateFirstLastStudSpacing;
            AutoAllignCripplesWithStuds = instanceSettings.AutoAllignCripplesWithStuds;
            AutoAllignCriplesWithNearestLeftStud = instanceSettings.AutoAllignCriplesWithNearestLeftStud;
            VJoinPanelsLengthenLShorthenF = instanceSettings.VJoinPanelsLengthenLShorthenF;



            // The source getter has already turned DoNotRotate into None.
            RIGHT_SIDE_ROTATE_TYPE = instanceSettings.RIGHT_SIDE_ROTATE_TYPE;
            WriteLeftRightToRightSideRotateType = instanceSettings.WriteLeftRightToRightSideRotateType;
            BottomPlateRotateType = instanceSettings.BottomPlateRotateType;
            // On a roof the source getter yields false, so false is stored here rather than the
            // source's field.
            MitterTopBottomPlates = instanceSettings.MitterTopBottomPlates;
            // Goes through the setter, which writes the read value into both the wall and the
            // non-wall mitter flags of this object.
            ApplyMitterOffToWallToolMitterTopBottomPlates = instanceSettings.ApplyMitterOffToWallToolMitterTopBottomPlates;



            CalculateDL = instanceSettings.CalculateDL;
            MitterSideStudPlates = instanceSettings.MitterSideStudPlates;
            DissallowJoins = instanceSettings.DissallowJoins;
            CopyParametersFromHost = instanceSettings.CopyParametersFromHost;
            ReactIfFrameHostTopIsAttachedExteriorWall = instanceSettings.ReactIfFrameHostTopIsAttachedExteriorWall;
            ReactIfFrameHostTopIsAttachedInteriorWall = instanceSettings.ReactIfFrameHostTopIsAttachedInteriorWall;
            ReactIfFrameHostBottomIsAttachedExteriorWall = instanceSettings.ReactIfFrameHostBottomIsAttachedExteriorWall;
            ReactIfFrameHostBottomIsAttachedInteriorWall = instanceSettings.ReactIfFrameHostBottomIsAttachedInteriorWall;
            AllignWithMainFrame = instanceSettings.AllignWithMainFrame;
            AlignWithMainFramePhysicalElements = instanceSettings.AlignWithMainFramePhysicalElements;


            EnableTopSlopedOffset = instanceSettings.EnableTopSlopedOffset;
            RecalculateOpeningProfileAfterOffset = instanceSettings.RecalculateOpeningProfileAfterOffset;

            TopPlateAllowOnlyOnSloped = instanceSettings.TopPlateAllowOnlyOnSloped;
            TopPlateAllowOnlyOnHorizontal = instanceSettings.TopPlateAllowOnlyOnHorizontal;
            TopCoverAllowOnlySloped = instanceSettings.TopCoverAllowOnlySloped;
            TopCoverAllowOnlyOnHorizontal = instanceSettings.TopCoverAllowOnlyOnHorizontal;
            BottomPlateAllowOnlyOnSloped = instanceSettings.BottomPlateAllowOnlyOnSloped;
            BottomPlateAllowOnlyOnHorizontal = instanceSettings.BottomPlateAllowOnlyOnHorizontal;
            BottomPadAllowOnlyOnSloped = instanceSettings.BottomPadAllowOnlyOnSloped;
            BottomPadAllowOnlyOnHorizontal = instanceSettings.BottomPadAllowOnlyOnHorizontal;

            MinimalNoggingCutLength = instanceSettings.MinimalNoggingCutLength;
            MinimalPlateLength = instanceSettings.MinimalPlateLength;
            MinimalStudCutLength = instanceSettings.MinimalStudCutLength;
            ElementIntersectsBboxResolveType = instanceSettings.ElementIntersectsBboxResolveType;
            SplitSidingIfRemainingWidthLessThen = instanceSettings.SplitSidingIfRemainingWidthLessThen;
            // Shared reference, like OpeningSizeLimits at the end.
            NoggingToPlateLimits = instanceSettings.NoggingToPlateLimits;
            MinimalSidingWithLastRow = instanceSettings.MinimalSidingWithLastRow;
            MaximumLegthOfTimber = instanceSettings.MaximumLegthOfTimber;
            MaximumLengthOfTimberForTopCoverBottomPad = instanceSettings.MaximumLengthOfTimberForTopCoverBottomPad;
            MaximumLegthOfTimberSplitLenthen = instanceSettings.MaximumLegthOfTimberSplitLenthen;
            SplitStudGap = instanceSettings.SplitStudGap;
            SplitTopBottomPlatesFromSameSide = instanceSettings.SplitTopBottomPlatesFromSameSide;
            MinimumLegthOfTimberSplit = instanceSettings.MinimumLegthOfTimberSplit;

            ConnectHeadersToInternalKingStuds = instanceSettings.ConnectHeadersToInternalKingStuds;
            ConnectTopSupportHeadersToInternalKingStuds = instanceSettings.ConnectTopSupportHeadersToInternalKingStuds;
            ConnectLongNoggingToInternalOpeningElement = instanceSettings.ConnectLongNoggingToInternalOpeningElement;
            SelectTopSupportConfigurationByCombinedJoinedOpeningWidth = instanceSettings.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth;
            SeparateJoinedOpeningsFmModules = instanceSettings.SeparateJoinedOpeningsFmModules;

            SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth = instanceSettings.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth;
            SelectHeaderConfigurationByCombinedJoinedOpeningWidth = instanceSettings.SelectHeaderConfigurationByCombinedJoinedOpeningWidth;
            AllowBraceAnOpeningIntersection = instanceSettings.AllowBraceAnOpeningIntersection;
            ReintersectStudsWithPlatesSolids = instanceSettings.ReintersectStudsWithPlatesSolids;
            AllowFirstLastSpacingBiggerThenStudSpacing = instanceSettings.AllowFirstLastSpacingBiggerThenStudSpacing;
            MinimalCripleCutLength = instanceSettings.MinimalCripleCutLength;
            MinimalBottomCripleCutLength = instanceSettings.MinimalBottomCripleCutLength;
            DeleteCrippleStudsIfLenthLessThenMinimal = instanceSettings.DeleteCrippleStudsIfLenthLessThenMinimal;


            // Copied before the next line, which reads AlwaysSetStartEndSlopesOnFramePlane and so
            // EnableFormulasForWoodElements on this object. Changing the order would push the old
            // formulas state to BeamCreator.
            EnableFormulasForWoodElements = instanceSettings.EnableFormulasForWoodElements;
            BrinoNo.Revit.FramingExtensions4D.Classes.Utils.BeamCreator.AlwaysGetSlopeOnFramePlane = AlwaysSetStartEndSlopesOnFramePlane;
            RecalculateVConnections = instanceSettings.RecalculateVConnections;

            MinimalTopTrimmerCutLength = instanceSettings.MinimalTopTrimmerCutLength;
            // Reads the source's private field directly, which equals its property value.
            MinimalBottomTrimmerCutLength = instanceSettings.minimalBottomTrimmerCutLength;
            DeleteTrimmerStudsIfLenthLessThenMinimal = instanceSettings.DeleteTrimmerStudsIfLenthLessThenMinimal;

            CutLogEnds = instanceSettings.CutLogEnds;
            // Stores the value from the source getter: Origin when the source has formulas on, or
            // Top after its top-justification flag rewrote it.
            ZJustification = instanceSettings.ZJustification;
            TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound = instanceSettings.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound;
            OpeningSizeLimits = instanceSettings.OpeningSizeLimits;
        }

        /// <summary>
        /// Returns the length below which an element of this stud type is removed. Cripple and
        /// trimmer minimums apply only while their delete flag is true, and otherwise drop to the
        /// later checks. Plates, covers and pads return MinimalPlateLength. Nogging, top and bottom
        /// studs return the nogging minimum, and vertical studs the stud minimum.
        /// </summary>
        public double GetMinimalDistanceWithDeleteSetting(StudType studType)
        {

            try
            {
                // Example: TopCrippleStud with delete on and 0.08 stored returns 0.08. With delete
                // off, the type falls through to the remaining checks and, if none matches,
                // returns 0.005.
                if (studType == StudType.TopCrippleStud)
                {
                    if (DeleteCrippleStudsIfLenthLessThenMinimal)
                        return MinimalCripleCutLength.Value;
                }
                if (studType == StudType.BottomCripleStud)
                {
                    if (DeleteCrippleStudsIfLenthLessThenMinimal)
                        return MinimalBottomCripleCutLength.Value;
                }
                if (studType == StudType.TopTrimmerStud)
                {
                    if (DeleteTrimmerStudsIfLenthLessThenMinimal.Value)
                        return MinimalTopTrimmerCutLength.Value;
                }
                // Plain TrimmerStud shares the bottom trimmer minimum.
                if (studType == StudType.BottomTrimmerStud || studType == StudType.TrimmerStud)
                {
                    if (DeleteTrimmerStudsIfLenthLessThenMinimal.Value)
                        return MinimalBottomTrimmerCutLength.Value;
                }

                // Tested after the cripple and trimmer cases, so those types take their own
                // minimums while their delete flags are on.
                if (StudTypeUtilities.IsTopOrBottomPlate(studType) || StudTypeUtilities.IsTopCoverOrBottomPad(studType))
                {
                    return MinimalPlateLength;
                }

                if (studType == StudType.NoggingStud || studType == StudType.BottomStud || studType == StudType.TopStud)
                {
                    return MinimalNoggingCutLength.Value;
                }

                if (studType == StudType.VerticalStud || studType == StudType.VerticalNoggingStud)
                {
                    return MinimalStudCutLength.Value;
                }
            } catch { }

            // Used when no check matches, and when a .Value read of a null setting throws
            // InvalidOperationException and the catch takes over.
            return 0.005;
        }

        /// <summary>
        /// Reads and writes the public field _bottomPlateRotateType, which defaults to None.
        /// </summary>
        public RightSideRotateType BottomPlateRotateType { get { return _bottomPlateRotateType; } set { _bottomPlateRotateType = value; } }
        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.INCLUDE_FRAME_HOST_TO_ASSEMBLY.
        /// </summary>
        public bool AddFrameHostToAssembly { get; set; }
        /// <summary>
        /// Forwarded to GLOBAL_SETTINGS.ADD_CORE_LAYERS_TO_ASSEMBLY.
        /// </summary>
        public bool AddMainFramePartToAssembly { get; set; }
        /// <summary>
        /// This flag and CalculateInsertsMass are forwarded to ADD_INSERTS_TO_ASSEMBLY and
        /// CALCULATE_INSERTS_MASS.
        /// </summary>
        public bool AddInsertsToAssembly { get; set; }
        public bool CalculateInsertsMass { get; set; }
        /// <summary>
        /// This flag and the two after it are saved to the file, but nothing in this class reads
        /// them.
        /// </summary>
        public bool ModelGroupsAffectsFrameHostIdentity { get; set; }
        public bool ModelGroupsInstanceAffectsFrameHostIdentity { get; set; }
        public bool AllHostAreUniqueInGroup { get; set; }
    }
}
