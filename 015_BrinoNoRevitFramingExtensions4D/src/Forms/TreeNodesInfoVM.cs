/*
 * Holds the caption, tree icon, preview-image name and visibility flag for each node of a framing
 * settings tree, and pushes them onto a live tab collection. A default instance starts with
 * wall-style wood values. Static presets then layer overrides: log is the base for siding, and
 * siding is the base for vertical siding and batten, so the later assignments win. The
 * two-argument constructor and SetTo(TreeNodesInfoVM) share node objects between instances instead
 * of cloning them. SetTo(collection), SetTabNames and GetPreviewImage then apply a chosen instance
 * to tabs by TAG and by stud type.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Settings;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.FramingExtensions4D.Forms.RP;
using BrinoNo.Revit.WPFStyles.ObservableCollections;
using System;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Properties are plain get/set pairs with no change notification, so replacing a whole node
    /// object is seen only by code that reads the property again, such as SetTo.
    /// </summary>
    public class TreeNodesInfoVM
    {
        #region Fields
        /// <summary>
        /// Host kind. The presets branch on it, and GetPreviewImage adds the Floor prefix only when
        /// Ct is Wood and this is not WallFrame. The parameterless constructor leaves it at
        /// FloorFrame.
        /// </summary>
        private FrameHostType _ft = FrameHostType.FloorFrame;
        /// <summary>
        /// Configuration kind set by each preset. GetPreviewImage maps it to the preview-name
        /// prefix (Siding and WoodLog both give Log), and SetTabNames passes it to
        /// StudTypeUtilities.
        /// </summary>
        private Config.ConfigurationType ct = Config.ConfigurationType.Wood;
        /// <summary>
        /// Common settings node. The presets swap its icon and give it a configuration-specific
        /// preview name such as FloorWallFrame, LogWallFrame or NailerWallFrame.
        /// </summary>
        private TreeNodeInfoVM _commonSettings = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionCommonSettings", "")
            , "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Common_Settings.png", "CommonSettings", "WallFrame");

        /// <summary>
        /// This literal caption does not survive construction, because every constructor path runs
        /// the parameterless constructor, which replaces it with a host-based or roof caption.
        /// </summary>
        private TreeNodeInfoVM _wallFraming = new TreeNodeInfoVM("Wall Framing",
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Common_Settings.png", "WallFraming", "OpeningFrame");

        /// <summary>
        /// Window node. GetPreviewImage also uses its name as the section for OpeningFraming tags,
        /// so opening and window previews share file names.
        /// </summary>
        private TreeNodeInfoVM _windowFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionWindowFraming", ""),
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Window_Framing.png",
            "WindowFraming", "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Window_Framing.png"
            );
        private TreeNodeInfoVM _doorFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionDoorFraming", ""),
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Door_Framing.png",
                       "DoorFraming", "DoorFraming");
        private TreeNodeInfoVM _openingFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionOpeningFraming", ""),
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Opening_Framing.png"
            , "OpeningFraming", "OpeningFrame");
        /// <summary>
        /// The L, T, F and V connection captions given here are also replaced by localized strings
        /// in the parameterless constructor.
        /// </summary>
        private TreeNodeInfoVM _lConnection = new TreeNodeInfoVM("L Connection",
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\L_Connections.png", "LConnection", "OpeningFrame");
        private TreeNodeInfoVM _tConnection = new TreeNodeInfoVM("T Connection",
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\T_Connections.png", "TConnection", "OpeningFrame");
        private TreeNodeInfoVM _fConnection = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionFreeEndConnection", "")
            , "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Free_End_Connection.png"
            , "FConnection", "OpeningFrame");
        private TreeNodeInfoVM _vConnection = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionVConnectionTree", ""),
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\V_Connections.png",
            "VConnection", "OpeningFrame");

        private TreeNodeInfoVM _ridge = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionRidgeStud", ""),
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Ridge.png",
            "Ridge", "OpeningFrame");

        /// <summary>
        /// Nogging and Nogging2 start with the same icon. The steel and floor branches of the
        /// two-argument constructor and most presets reassign them. SetTo also feeds the tabs
        /// tagged Bridging and Bridging2 from these two nodes.
        /// </summary>
        private TreeNodeInfoVM _nogging = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionNogging1", ""),
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png",
            "Nogging", "Nogging");

        private TreeNodeInfoVM _nogging2 = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionNogging2", ""),
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png",
            "Nogging", "Bridging");

        /// <summary>
        /// Vertical nogging node. Siding, flooring and batten presets rename it and change its
        /// icon.
        /// </summary>
        private TreeNodeInfoVM _verticalNogging = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionVerticalNoggingTree", ""),
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\SecondaryNoging.png",
            "Nogging", "SecondaryNoggingNotAlternating");

        private TreeNodeInfoVM _cutOpenings = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabHorizontalServiceHoles", ""),
          "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\CutOpenings.png",
          "Nogging", "HorizontalServiceHoles");

        /// <summary>
        /// Horizontal additional elements. Its tab, like those for vertical holes and both details
        /// nodes, is among the tabs whose rule parameters SetTabNames leaves unnamed.
        /// </summary>
        private TreeNodeInfoVM _horAdditionalElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("treeHorizontalAdditionalElements", ""),
              "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\AddHor.png",
              "Nogging", "AddHorElement");

        private TreeNodeInfoVM _vertHolesElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabVerticalServiceHoles", ""),
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalHoles.png",
              "Nogging", "AddVerHoles");

        /// <summary>
        /// Starts with the vertical-holes icon. GetFloorInfo gives it the floor DetailsOnHorizontal
        /// icon instead.
        /// </summary>
        private TreeNodeInfoVM _detailsOnStud = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabDetailsOnStud", ""),
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalHoles.png",
              "Nogging", "AddDetailsonHorizontal");

        private TreeNodeInfoVM _detailsOnHorElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabDetailsOnHorizontal", ""),
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\DetailsOnHorizontal.png",
            "Nogging", "AddDetailsonHorizontal");

        private TreeNodeInfoVM _verAdditionalElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionAdditionalStud", ""),
            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\AddVer.png",
            "Nogging", "AddVerElement");

        /// <summary>
        /// Brace visibility is hidden by the log and nailer presets. Siding-based presets tie it to
        /// IsBraceVisible.
        /// </summary>
        private TreeNodeInfoVM _brace = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionBracing", ""),
             "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Bracing.png",
            "Brace", "Bracing");

        #region Properties
        public FrameHostType Ft
        {
            get { return _ft; }
            set { _ft = value; }
        }

        /// <summary>
        /// Read by GetPreviewImage on every call, so changing it after construction changes the
        /// prefix of later preview names.
        /// </summary>
        public Config.ConfigurationType Ct
        {
            get { return ct; }
            set { ct = value; }
        }

        /// <summary>
        /// Each getter returns the node object itself, so preset lines like
        /// r.CommonSettings.ResourceImage = ... edit the node in place. Each setter swaps the whole
        /// object.
        /// </summary>
        public TreeNodeInfoVM CommonSettings
        {
            get { return _commonSettings; }
            set { _commonSettings = value; }
        }

        public TreeNodeInfoVM WallFraming
        {
            get { return _wallFraming; }
            set { _wallFraming = value; }
        }

        public TreeNodeInfoVM WindowFraming
        {
            get { return _windowFraming; }
            set { _windowFraming = value; }
        }

        public TreeNodeInfoVM DoorFraming
        {
            get { return _doorFraming; }
            set { _doorFraming = value; }
        }

        public TreeNodeInfoVM OpeningFraming
        {
            get { return _openingFraming; }
            set { _openingFraming = value; }
        }

        public TreeNodeInfoVM LConnection
        {
            get { return _lConnection; }
            set { _lConnection = value; }
        }

        public TreeNodeInfoVM TConnection
        {
            get { return _tConnection; }
            set { _tConnection = value; }
        }

        public TreeNodeInfoVM FConnection
        {
            get { return _fConnection; }
            set { _fConnection = value; }
        }

        public TreeNodeInfoVM VConnection
        {
            get { return _vConnection; }
            set { _vConnection = value; }
        }

        public TreeNodeInfoVM Ridge
        {
            get { return _ridge; }
            set { _ridge = value; }
        }

        public TreeNodeInfoVM Nogging
        {
            get { return _nogging; }
            set { _nogging = value; }
        }

        public TreeNodeInfoVM Nogging2
        {
            get { return _nogging2; }
            set { _nogging2 = value; }
        }

        public TreeNodeInfoVM VerticalNogging
        {
            get { return _verticalNogging; }
            set { _verticalNogging = value; }
        }

        public TreeNodeInfoVM CutOpenings
        {
            get { return _cutOpenings; }
            set { _cutOpenings = value; }
        }

        public TreeNodeInfoVM HorAdditionalElements
        {
            get { return _horAdditionalElements; }
            set { _horAdditionalElements = value; }
        }

        public TreeNodeInfoVM VertHolesElements
        {
            get { return _vertHolesElements; }
            set { _vertHolesElements = value; }
        }

        public TreeNodeInfoVM DetailsOnStud
        {
            get { return _detailsOnStud; }
            set { _detailsOnStud = value; }
        }

        public TreeNodeInfoVM DetailsOnHorElements
        {
            get { return _detailsOnHorElements; }
            set { _detailsOnHorElements = value; }
        }

        public TreeNodeInfoVM VerAdditionalElements
        {
            get { return _verAdditionalElements; }
            set { _verAdditionalElements = value; }
        }

        public TreeNodeInfoVM Brace
        {
            get { return _brace; }
            set { _brace = value; }
        }
        #endregion
    
        #endregion

        #region Constructors
        /// <summary>
        /// Builds a tree for host ft and material mt. After the parameterless constructor sets
        /// captions, a non-wall host adopts every node of a fresh GetFloorInfo instance through
        /// SetTo. That call also copies the instance's Ft and Ct, so Ft ends as FloorFrame and Ct
        /// as Wood for any non-wall ft.
        /// </summary>
        public TreeNodesInfoVM(FrameHostType ft, StructuralMaterialType mt = StructuralMaterialType.Wood)
            : this()
        {
            Ft = ft;
            // The check uses the parameter rather than Ft. The Ft assigned above is overwritten by
            // SetTo on this path.
            if (ft != FrameHostType.WallFrame)
            {
                GetFloorInfo().SetTo(this);
            }

            // Steel switches both nogging icons to the bridging image and gives Nogging the
            // Bridging preview. For non-wall hosts the icons are overwritten again below, so only
            // wall frames keep the bridging icons.
            if (mt == StructuralMaterialType.Steel)
            {
                _nogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Bridging.png";
                _nogging.TAG = "Nogging";
                _nogging.PreviewResourceImage = nameof(TreeNodeTag.Bridging);

                _nogging2.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Bridging.png";
                _nogging2.TAG = "Nogging";
            }
            // Runs for every material, so Nogging2's preview is always Bridging. On floor hosts
            // this replaces the Floor-prefixed name that GetFloorInfo gave it.
            _nogging2.PreviewResourceImage = nameof(TreeNodeTag.Bridging);

            // Restores the floor nogging icons. On a steel floor this is the step that replaces
            // the bridging icons set just above.
            if (ft != FrameHostType.WallFrame)
            {
                _nogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Noging.png";
                _nogging2.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\ContinuousNoging.png";
            }
        }

        /// <summary>
        /// Sets captions that read global state at construction time. Every constructor and preset
        /// passes through here, so their captions follow the host and roof mode current when they
        /// are called.
        /// </summary>
        public TreeNodesInfoVM()
        {
            // Example: if GetFrameHostString() returns Floor, the caption is Floor followed by a
            // space and the localized framing word.
            _wallFraming.DisplayName = GLOBAL_STATE.GetFrameHostString() + " " + FramingLocalizationUtils.GetString("globalCaptionFraming", "");
            // Checked after the host caption, so in roof mode the roof caption replaces it.
            if (GLOBAL_STATE.IsRoof())
            {
                _wallFraming.DisplayName = FramingLocalizationUtils.GetString("globalCaptionStudTopBottomPlateTreeNodeTextRoof", "");
            }

            LConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionLConnection", "");
            TConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTConnection", "");
            VConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVConnectionTree", "");
            FConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFConnection", "");
        }
        #endregion

        #region Methods
        /// <summary>
        /// Floor preset built from a plain instance. It applies FloorFrame icons, floor captions
        /// for the detail and hole nodes, floor visibility, and a Floor prefix on twelve nodes'
        /// preview names. The two-argument constructor uses it for every non-wall host.
        /// </summary>
        public static TreeNodesInfoVM GetFloorInfo()
        {
            // Uses the parameterless constructor, so the connection and framing captions reflect
            // the global host and roof state at the time of the call.
            var r = new TreeNodesInfoVM();

            r.Ft = FrameHostType.FloorFrame;
            r.Ct = Config.ConfigurationType.Wood;

            r.CommonSettings.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Common_Settings.png";
            r.WallFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Wall_Framing.png";
            r.WindowFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Window_Framing.png";
            r.DoorFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Door_Framing.png";
            r.OpeningFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Opening_Framing.png";
            r.LConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\L_Connections.png";
            r.TConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\T_Connections.png";
            r.FConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Free_End_Connection.png";
            r.VConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\V_Connections.png";
            r.Ridge.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Ridge.png";
            r.Nogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Noging.png";
            r.Nogging2.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\ContinuousNoging.png";
            r.VerticalNogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\ContinuousNoging.png";
            r.Brace.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Bracing.png";
            r.HorAdditionalElements.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\AddHor.png";
            r.VerAdditionalElements.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\AddVer.png";
            r.CutOpenings.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\CutOpenings.png";
            r.DetailsOnHorElements.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\DetailsOnHorizontal.png";
            r.DetailsOnStud.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\DetailsOnHorizontal.png";
            r.VertHolesElements.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\VerticalHoles.png";

            // Set outright rather than prefixed, unlike the twelve nodes below.
            r.CommonSettings.PreviewResourceImage = "FloorWallFrame";

            // Floor captions for the stud, detail and hole nodes. The ridge caption is set after
            // the visibility block.
            r.VerAdditionalElements.DisplayName = FramingLocalizationUtils.GetString("globalCaptionAdditionalStud", "");
            r.DetailsOnStud.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnStudFloor", "");
            r.DetailsOnHorElements.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnHorizontalFloor", "");
            r.CutOpenings.DisplayName = FramingLocalizationUtils.GetString("tabHorizontalServiceHolesFloor", "");
            r.VertHolesElements.DisplayName = FramingLocalizationUtils.GetString("tabVerticalServiceHolesFloor", "");
            // Floor visibility: window and ridge shown, door and the L, T and V connections
            // hidden. Nodes not listed keep their prior visibility.
            r.WindowFraming.IsVisible = true;
            r.DoorFraming.IsVisible = false;
            r.Ridge.IsVisible = true;
            r.LConnection.IsVisible = false;
            r.TConnection.IsVisible = false;
            r.VConnection.IsVisible = false;
            r.Ridge.DisplayName = FramingLocalizationUtils.GetString("globalCaptionRidgeStudFloor", "");

            // Each line prepends to the current value, so a preview name OpeningFrame becomes
            // FloorOpeningFrame. Because r is always a fresh instance, the prefix appears exactly
            // once.
            var h = "Floor";
            r.WallFraming.PreviewResourceImage = h + r.WallFraming.PreviewResourceImage;
            r.WindowFraming.PreviewResourceImage = h + r.WindowFraming.PreviewResourceImage;
            r.DoorFraming.PreviewResourceImage = h + r.DoorFraming.PreviewResourceImage;
            r.OpeningFraming.PreviewResourceImage = h + r.OpeningFraming.PreviewResourceImage;
            r.LConnection.PreviewResourceImage = h + r.LConnection.PreviewResourceImage;
            r.TConnection.PreviewResourceImage = h + r.TConnection.PreviewResourceImage;
            r.FConnection.PreviewResourceImage = h + r.FConnection.PreviewResourceImage;
            r.VConnection.PreviewResourceImage = h + r.VConnection.PreviewResourceImage;
            r.Ridge.PreviewResourceImage = h + r.Ridge.PreviewResourceImage;
            r.Nogging.PreviewResourceImage = h + r.Nogging.PreviewResourceImage;
            r.Nogging2.PreviewResourceImage = h + r.Nogging2.PreviewResourceImage;
            r.VerticalNogging.PreviewResourceImage = h + r.VerticalNogging.PreviewResourceImage;
            // Brace gets no prefix, since this assignment leaves its preview name as it was.
            r.Brace.PreviewResourceImage = r.Brace.PreviewResourceImage;

            return r;
        }

        /// <summary>
        /// Log preset. It starts from a wall-frame instance, so no floor values apply and Ft stays
        /// WallFrame. It sets Ct to WoodLog and points icons at the Log folder. Most preview names
        /// become LogOpeningFrame. GetSidingInfo builds on this result, and through it so do the
        /// vertical-siding and batten presets.
        /// </summary>
        public static TreeNodesInfoVM GetLogInfo(FrameHostType ft)
        {
            // The wall-frame constructor with the default Wood material gives Nogging2 the
            // Bridging preview. That preview is replaced below with LogOpeningFrame.
            var r = new TreeNodesInfoVM(FrameHostType.WallFrame);
            r.Ct = Config.ConfigurationType.WoodLog;

            r.CommonSettings.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Common_Settings.png";
            r.CommonSettings.PreviewResourceImage = "LogWallFrame";
            r.WallFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Wall_Framing.png";
            r.WindowFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Window_Framing.png";
            r.WindowFraming.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
            r.DoorFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Door_Framing.png";
            r.DoorFraming.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
            r.OpeningFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Opening_Framing.png";
            r.OpeningFraming.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
            r.LConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\L_Connections.png";
            r.TConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\T_Connections.png";
            r.FConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Free_End_Connection.png";
            r.VConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\V_Connections.png";
            r.Ridge.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Ridge.png";
            r.Nogging.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
            r.Nogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Noging.png";
            r.Nogging2.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
            r.Nogging2.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Noging.png";
            r.VerticalNogging.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
            r.VerticalNogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\SecondaryNoging.png";
            // Fixed caption. GetSidingInfo replaces it when building on this preset.
            r.Nogging.DisplayName = "Wood Log";
            r.Brace.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Bracing.png";
            // Log visibility: brace and ridge hidden, all four connections shown. Of the detail
            // and hole nodes, only horizontal additional elements stays visible.
            r.Brace.IsVisible = false;
            r.Ridge.IsVisible = false;
            r.LConnection.IsVisible = true;
            r.TConnection.IsVisible = true;
            r.VConnection.IsVisible = true;
            r.FConnection.IsVisible = true;
            r.CutOpenings.IsVisible = false;
            r.HorAdditionalElements.IsVisible = true;
            r.DetailsOnStud.IsVisible = false;
            r.VerAdditionalElements.IsVisible = false;
            r.VertHolesElements.IsVisible = false;
            r.DetailsOnHorElements.IsVisible = false;
            // Replaces the LogOpeningFrame preview given to DoorFraming above, so doors show the
            // bottom-plate-cut preview.
            r.DoorFraming.PreviewResourceImage = nameof(TreeNodeTag.LogWallFraming_Bottom_Plate_Cut);

            r.LConnection.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
            r.TConnection.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
            r.FConnection.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
            r.VConnection.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
            // Replaces the Log nogging icon set earlier with the generic nogging image; only this
            // later value remains.
            r.Nogging2.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";


            return r;
        }

        /// <summary>
        /// Nailer preset. It uses a wall-frame base, takes Ct from cf so GetPreviewImage's prefix
        /// follows the caller's type, and uses icons from the Nail folder. Preview names other than
        /// CommonSettings stay as the wall-frame constructor left them.
        /// </summary>
        public static TreeNodesInfoVM GetNailerInfo(FrameHostType ft, Config.ConfigurationType cf)
        {
            var r = new TreeNodesInfoVM(FrameHostType.WallFrame);
            r.Ct = cf;

            r.CommonSettings.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Common_Settings.png";
            r.CommonSettings.PreviewResourceImage = "NailerWallFrame";
            r.WallFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Wall_Framing.png";
            r.WindowFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Window_Framing.png";
            r.DoorFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Door_Framing.png";
            r.OpeningFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Opening_Framing.png";
            r.LConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\L_Connections.png";
            r.TConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\T_Connections.png";
            r.FConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Free_End_Connection.png";
            r.VConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\V_Connections.png";
            r.Ridge.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Ridge.png";
            r.Nogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Noging.png";
            r.Nogging2.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Noging.png";
            r.VerticalNogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\SecondaryNoging.png";
            r.Brace.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Bracing.png";
            r.Brace.IsVisible = false;
            // Hidden only inside the concrete tool when the open-all-tree setting is off (see
            // IsConcreteVisible). Every other visibility here is fixed.
            r.Nogging.IsVisible = IsHorizontalNoggingVisible(r.Ct);
            r.Nogging2.IsVisible = true;
            r.TConnection.IsVisible = false;
            r.DetailsOnStud.IsVisible = false;
            r.CutOpenings.IsVisible = false;
            r.HorAdditionalElements.IsVisible = true;
            r.VerAdditionalElements.IsVisible = false;
            r.VertHolesElements.IsVisible = false;
            r.DetailsOnHorElements.IsVisible = false;

            // This later assignment leaves TConnection visible, replacing the false set above.
            r.TConnection.IsVisible = true;
            return r;
        }

        /// <summary>
        /// Vertical-siding preset layered on the siding preset for the same ft, so every siding
        /// branch runs first and these lines override it. Ct is set after the base is built, so
        /// GetPreviewImage uses the VerticalSiding prefix.
        /// </summary>
        public static TreeNodesInfoVM GetVerticalSidingInfo(FrameHostType ft)
        {
            var r = GetSidingInfo(ft);
            r.Ct = Config.ConfigurationType.VerticalSiding;

            r.CommonSettings.PreviewResourceImage = nameof(TreeNodeTag.VerticalSidingWallFrame);

            // Opening, free-end, L and T previews switch to the vertical-siding opening image.
            // VConnection keeps the preview the siding preset gave it.
            r.OpeningFraming.PreviewResourceImage = nameof(TreeNodeTag.VerticalSidingOpeningFrame);
            r.FConnection.PreviewResourceImage = nameof(TreeNodeTag.VerticalSidingOpeningFrame);
            r.LConnection.PreviewResourceImage = nameof(TreeNodeTag.VerticalSidingOpeningFrame);
            r.TConnection.PreviewResourceImage = nameof(TreeNodeTag.VerticalSidingOpeningFrame);
            r.DoorFraming.PreviewResourceImage = nameof(TreeNodeTag.VerticalSidingWallFraming_Bottom_Plate_Cut);

            r.Nogging2.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";
            r.Nogging.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
            r.Nogging2.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);

            // Of these two icon assignments to VerticalNogging, only the second takes effect.
            r.VerticalNogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\Noging.png";
            r.VerticalNogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\VerticalNoging.png";

            // CommonSettings shares the vertical nogging icon.
            r.CommonSettings.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\VerticalNoging.png";

            return r;
        }

        /// <summary>
        /// Siding preset on top of the log preset. For non-wall hosts it becomes a flooring tree
        /// with Floor_Flooring icons and transverse and longitudinal flooring captions. For wall
        /// hosts it keeps the log icons and sets siding preview names. Both paths then apply the
        /// same closing visibility rules.
        /// </summary>
        public static TreeNodesInfoVM GetSidingInfo(FrameHostType ft)
        {
            // GetLogInfo builds a wall-frame base, so Ft stays WallFrame here. Only the ft checks
            // below make the floor variant differ.
            var r = GetLogInfo(ft);
            r.Ct = Config.ConfigurationType.Siding;
            r.CommonSettings.PreviewResourceImage = nameof(TreeNodeTag.SidingWallFrame);
            r.Nogging.DisplayName = FramingLocalizationUtils.GetString("enumFrameLayerTypeSiding", "Horizontal Siding");
            r.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVerticalSiding", "");

            if (ft != FrameHostType.WallFrame)
            {
                // Flooring branch. Nogging and Nogging2 both get the flooring common-settings
                // icon, and VerticalNogging gets the flooring icon.
                r.CommonSettings.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\Common_Settings.png";
                r.CommonSettings.PreviewResourceImage = nameof(TreeNodeTag.FlooringWallFrame);
                r.WallFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\Wall_Framing.png";
                r.WindowFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\Window_Framing.png";
                r.WindowFraming.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
                r.DoorFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\Door_Framing.png";
                r.DoorFraming.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
                r.OpeningFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\Opening_Framing.png";
                r.OpeningFraming.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
                r.LConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\L_Connections.png";
                r.TConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\T_Connections.png";
                r.FConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\Free_End_Connection.png";
                r.VConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\V_Connections.png";
                r.Ridge.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\Ridge.png";
                r.Nogging.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
                r.Nogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\Common_Settings.png";
                r.Nogging2.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
                r.Nogging2.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\Common_Settings.png";
                r.VerticalNogging.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
                r.VerticalNogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\FLFlooring.png";
                // Fixed caption for Nogging2 in the flooring tree.
                r.Nogging2.DisplayName = "Flooring";
                r.Brace.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Flooring\\Bracing.png";
                r.CommonSettings.PreviewResourceImage = nameof(TreeNodeTag.FlooringWallFrame);

                // Flooring visibility: door and the L, T and V connections hidden; free end, both
                // noggings and vertical nogging shown.
                r.WallFraming.IsVisible = true;
                r.WindowFraming.IsVisible = true;
                r.DoorFraming.IsVisible = false;
                r.LConnection.IsVisible = false;
                r.FConnection.IsVisible = true;
                r.Ridge.IsVisible = IsRidgeVisible(r.Ct);
                r.VConnection.IsVisible = false;
                r.TConnection.IsVisible = false;
                r.Nogging2.IsVisible = true;
                r.Brace.IsVisible = false;
                r.VerticalNogging.IsVisible = true;
                r.Nogging.IsVisible = IsHorizontalNoggingVisible(r.Ct);

                // These flooring captions replace the siding captions set before the branch.
                r.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("glocalCaptionLongitudinalFlooring", "");
                r.Nogging.DisplayName = FramingLocalizationUtils.GetString("glocalCaptionTransverseFlooring", "");
                // Additional-element and cut-opening icons come from the FloorFrame folder, not
                // from Floor_Flooring.
                r.VerAdditionalElements.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\AddVer.png";
                r.HorAdditionalElements.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\AddHor.png";
                r.CutOpenings.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\CutOpenings.png";
            }
            else
            {
                // Wall branch. VerticalNogging's icon is assigned twice, and the VerticalNoging
                // image set second is the one kept.
                r.VerticalNogging.PreviewResourceImage = nameof(TreeNodeTag.VerticalSidingOpeningFrame);
                r.VerticalNogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\Noging.png";
                // Nogging2 in a wall siding tree previews as NoggingNotAlternating. The Nogging
                // preview stays LogOpeningFrame from the log base.
                r.Nogging2.PreviewResourceImage = nameof(TreeNodeTag.NoggingNotAlternating);
                r.Nogging2.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";
                r.VerticalNogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\VerticalNoging.png";
                r.DoorFraming.PreviewResourceImage = nameof(TreeNodeTag.LogWallFraming_Bottom_Plate_Cut);
                
                r.LConnection.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
                r.TConnection.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
                r.FConnection.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
                r.VConnection.PreviewResourceImage = nameof(TreeNodeTag.LogOpeningFrame);
                r.LConnection.IsVisible = true;
                r.FConnection.IsVisible = true;
                r.Ridge.IsVisible = IsRidgeVisible(r.Ct);
                r.TConnection.IsVisible = true;
            }

            // Applied to both hosts. It re-shows CutOpenings and vertical additional elements that
            // the log base hid, and ties Ridge and Brace to the concrete-tool rule. This Ridge
            // line gives the same value as the one set inside each branch.
            r.CutOpenings.IsVisible = true;
            r.Ridge.IsVisible = IsRidgeVisible(r.Ct);
            r.HorAdditionalElements.IsVisible = true;
            r.VerAdditionalElements.IsVisible = true;
            r.Brace.IsVisible = IsBraceVisible(r.Ct);
            r.DetailsOnStud.IsVisible = false;
            r.VertHolesElements.IsVisible = false;
            r.DetailsOnHorElements.IsVisible = false;
            return r;
        }
         /// <summary>
         /// The result comes from IsConcreteVisible alone, so every configuration type gets the
         /// same answer. The brace and horizontal-nogging helpers below work the same way.
         /// </summary>
         static bool IsRidgeVisible(Config.ConfigurationType ct)
        {
            return IsConcreteVisible();
        }

        static bool IsBraceVisible(Config.ConfigurationType ct)
        {
            return IsConcreteVisible();
        }
        static bool IsHorizontalNoggingVisible(Config.ConfigurationType ct)
        {
            return IsConcreteVisible();
        }
        /// <summary>
        /// Returns true outside the concrete tool. Inside it, nodes gated here show only when
        /// GLOBAL_SETTINGS.OPEN_ALL_TREE is set. Example: concrete tool with the flag off returns
        /// false, hiding the nailer and flooring Nogging and the siding-based Ridge and Brace.
        /// </summary>
        public static bool IsConcreteVisible()
        {
          
            if (GLOBAL_STATE.IsConcreteTool())
            {
                return GLOBAL_SETTINGS.OPEN_ALL_TREE;
            }
            return true;
        }

        /// <summary>
        /// Batten preset over the siding preset. Ct becomes Batting, so GetPreviewImage uses the
        /// Batten prefix. Window, door, opening, nogging and connection previews become
        /// BattenOpeningFrame. Floor hosts get Floor_Batten icons; wall hosts become a
        /// horizontal-nailer tree with nailer captions and icons.
        /// </summary>
        public static TreeNodesInfoVM GetBattenInfo(FrameHostType ft)
        {
            var r = GetSidingInfo(ft);
            r.Ct = Config.ConfigurationType.Batting;
            r.CommonSettings.PreviewResourceImage = nameof(TreeNodeTag.SidingWallFrame);
            // Fixed caption that both branches below replace.
            r.Nogging.DisplayName = "Horizontal Siding";

            r.WindowFraming.PreviewResourceImage = nameof(TreeNodeTag.BattenOpeningFrame);
            r.DoorFraming.PreviewResourceImage = nameof(TreeNodeTag.BattenOpeningFrame);
            r.OpeningFraming.PreviewResourceImage = nameof(TreeNodeTag.BattenOpeningFrame);
            r.Nogging.PreviewResourceImage = nameof(TreeNodeTag.BattenOpeningFrame);
            r.Nogging2.PreviewResourceImage = nameof(TreeNodeTag.BattenOpeningFrame);
            r.VerticalNogging.PreviewResourceImage = nameof(TreeNodeTag.BattenOpeningFrame);

            r.LConnection.PreviewResourceImage = nameof(TreeNodeTag.BattenOpeningFrame);
            r.TConnection.PreviewResourceImage = nameof(TreeNodeTag.BattenOpeningFrame);
            r.FConnection.PreviewResourceImage = nameof(TreeNodeTag.BattenOpeningFrame);
            r.VConnection.PreviewResourceImage = nameof(TreeNodeTag.BattenOpeningFrame);

            if (ft != FrameHostType.WallFrame)
            {
                r.CommonSettings.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Batten\\Common_Settings.png";
                r.WallFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Batten\\Wall_Framing.png";
                r.WindowFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Batten\\Window_Framing.png";
                r.DoorFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Batten\\Door_Framing.png";
                r.OpeningFraming.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Batten\\Opening_Framing.png";
                r.LConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Batten\\L_Connections.png";
                r.TConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Batten\\T_Connections.png";
                r.FConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Batten\\Free_End_Connection.png";
                r.VConnection.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Batten\\V_Connections.png";
                r.Ridge.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Batten\\Ridge.png";
                r.Nogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Batten\\Noging.png";
                r.Nogging2.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Batten\\Noging.png";
                r.VerticalNogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\ContinuousNoging.png";
                r.Brace.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Floor_Batten\\Bracing.png";
                // Floor batten: CommonSettings previews as BattenWallFrame, replacing the flooring
                // preview from the base.
                r.CommonSettings.PreviewResourceImage = nameof(TreeNodeTag.BattenWallFrame);
                r.Nogging.DisplayName = "Batten";
                // Replaces the BattenOpeningFrame previews set above for L, T and F. VConnection
                // keeps BattenOpeningFrame.
                r.LConnection.PreviewResourceImage = nameof(TreeNodeTag.BattenFreeEnd);
                r.TConnection.PreviewResourceImage = nameof(TreeNodeTag.BattenFreeEnd);
                r.FConnection.PreviewResourceImage = nameof(TreeNodeTag.BattenFreeEnd);

                r.WallFraming.IsVisible = true;
                r.LConnection.IsVisible = false;
                r.FConnection.IsVisible = true;
                r.Ridge.IsVisible = IsRidgeVisible(r.Ct);
                r.TConnection.IsVisible = false;
                // Floor batten hides Nogging2 even though the flooring base showed it.
                r.Nogging2.IsVisible = false;
                r.VerticalNogging.IsVisible = true;
            }
            else
            {
                r.VerticalNogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\SecondaryNoging.png";
                r.Nogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionHorizontalNailer", "");
                r.Nogging2.DisplayName = FramingLocalizationUtils.GetString("globalCaptionHorizontalNailer2", "");

                // Only the second Nogging icon assignment takes effect. CommonSettings then shares
                // that horizontal-nailer icon.
                r.Nogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";

                r.Nogging.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\HorizontalNailer\\Noging.png";
                r.CommonSettings.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\HorizontalNailer\\Noging.png";

                r.Nogging2.ResourceImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";
                r.CommonSettings.PreviewResourceImage = nameof(TreeNodeTag.HorizontalNailerWallFrame);

                r.LConnection.IsVisible = true;
                r.FConnection.IsVisible = true;
                r.Ridge.IsVisible = IsRidgeVisible(r.Ct);
            }
            // Runs for both hosts and replaces whichever VerticalNogging caption the siding preset
            // set, either vertical siding or longitudinal flooring.
            r.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVerticalNoggingTree", "");
            return r;
        }
        #endregion

        /// <summary>
        /// Gives TreeInfo this instance's Ct, Ft and all twenty node objects. Nodes are assigned as
        /// references, so afterwards both instances point at the same TreeNodeInfoVM objects and an
        /// icon or caption change through one shows in the other. The constructor edits the adopted
        /// nogging nodes after this call. A null target is ignored.
        /// </summary>
        public void SetTo(TreeNodesInfoVM TreeInfo)
        {
            if (TreeInfo != null)
            {
                TreeInfo.Ct = Ct;
                TreeInfo.Ft = Ft;
                TreeInfo.CommonSettings = CommonSettings;

                TreeInfo.WallFraming = WallFraming;
                TreeInfo.WindowFraming = WindowFraming;
                TreeInfo.DoorFraming = DoorFraming;
                TreeInfo.OpeningFraming = OpeningFraming;

                TreeInfo.LConnection = LConnection;
                TreeInfo.TConnection = TConnection;
                TreeInfo.FConnection = FConnection;
                TreeInfo.VConnection = VConnection;

                TreeInfo.Ridge = Ridge;

                TreeInfo.Nogging = Nogging;

                TreeInfo.Nogging2 = Nogging2;

                TreeInfo.VerticalNogging = VerticalNogging;

                TreeInfo.Brace = Brace;

                TreeInfo.CutOpenings = CutOpenings;

                TreeInfo.HorAdditionalElements = HorAdditionalElements;

                TreeInfo.VerAdditionalElements = VerAdditionalElements;

                TreeInfo.VertHolesElements = VertHolesElements;

                TreeInfo.DetailsOnHorElements = DetailsOnHorElements;

                TreeInfo.DetailsOnStud = DetailsOnStud;

            }
        }
        /// <summary>
        /// Pushes each node's caption, icon and, unless all nodes are forced open, visibility onto
        /// the tab whose TAG matches. Lookup takes the first tab with that tag, so later duplicates
        /// are untouched, and a tag with no tab reaches the private overload as null and is
        /// skipped. Each lookup has its own try so one failure does not stop the rest. A null
        /// collection makes every lookup throw, so nothing changes.
        /// </summary>
        internal void SetTo(ObservableCollectionEx<NameIRuleParameterProviderExtended> TreeTabs)
        {
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "CommonSettings"), CommonSettings);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "WallFraming"), WallFraming);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "WindowFraming"), WindowFraming);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DoorFraming"), DoorFraming);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "OpeningFraming"), OpeningFraming);
            }
            catch { }

            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "LConnection"), LConnection);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "TConnection"), TConnection);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "FConnection"), FConnection);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VConnection"), VConnection);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Ridge"), Ridge);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Nogging"), Nogging);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Nogging2"), Nogging2);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerticalNogging"), VerticalNogging);
            }
            catch { }
            try
            {
                // Bridging and Bridging2 tabs are fed from the same nodes as Nogging and Nogging2,
                // so whichever tab of each pair exists gets the nogging caption and icon.
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Bridging"), Nogging);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Bridging2"), Nogging2);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "CutOpenings"), CutOpenings);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Brace"), Brace);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "HorAdditionalElements"), HorAdditionalElements);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerAdditionalElements"), VerAdditionalElements);
            }
            catch { }
            try
            {
                // The tab tag is VerHoleElements, while the node property is VertHolesElements.
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerHoleElements"), VertHolesElements);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DetailsOnHorElements"), DetailsOnHorElements);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DetailsOnStud"), DetailsOnStud);
            }
            catch { }
        }
        /// <summary>
        /// Copies one node's DisplayName and ResourceImage to the tab's Name and ImageResourceName.
        /// Visibility is copied only when GLOBAL_SETTINGS.OPEN_ALL_TREE is false, so with the flag
        /// on, tabs keep their current visibility. A null node throws on its first read, and the
        /// catch leaves the tab unchanged.
        /// </summary>
        private void SetTo(NameIRuleParameterProviderExtended realNode, TreeNodeInfoVM nodeInfo)
        {
            try
            {
                if (realNode != null)
                {
                    realNode.Name = nodeInfo.DisplayName;
                    realNode.ImageResourceName = nodeInfo.ResourceImage;
                    if (!GLOBAL_SETTINGS.OPEN_ALL_TREE)
                    {
                        realNode.IsVisible = nodeInfo.IsVisible;
                    }

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds a preview image name as prefix, then section, then suffix. The prefix comes from
        /// Ct (and Ft for Wood), the section from the tag, and the suffix from the stud type.
        /// Example: Ct Batting, tag DoorFraming, KingStud gives BattenDoorFraming_King_Studs. Ct
        /// Wood on a wall frame, tag WallFraming, TopStud gives WallFraming_Top_Plate.
        /// </summary>
        public string GetPreviewImage(string tag, StudType studType)
        {
            string s = "";
            // Sets the prefix per configuration. Siding and WoodLog share Log, and Wood gets Floor
            // only off wall frames. Any other type, or Wood on a wall frame, leaves it empty.
            switch (Ct)
            {
                case Config.ConfigurationType.VerticalSiding:
                    s = "VerticalSiding";
                    break;
                case Config.ConfigurationType.Siding:
                case Config.ConfigurationType.WoodLog:
                    s = "Log";
                    break;
                case Config.ConfigurationType.Batting:
                    s = "Batten";
                    break;
                case Config.ConfigurationType.Wood:
                    if (Ft != FrameHostType.WallFrame)
                    {
                        s = "Floor";
                    }
                    break;
                default:
                    break;
            }
            try
            {
                switch (tag)
                {
                    // Tags are compared with property names, so an OpeningFraming tag yields the
                    // same window image names as WindowFraming.
                    case nameof(OpeningFraming):
                    case nameof(WindowFraming):
                        switch (studType)
                        {
                            case StudType.KingStud:
                                return s + nameof(WindowFraming) + "_King_Studs";
                            case StudType.TrimmerStud:
                                return s + nameof(WindowFraming) + "_Trimmer_Studs";
                            case StudType.TopTrimmerStud:
                                return s + nameof(WindowFraming) + "_Top_Trimmer_Studs";
                            case StudType.BottomTrimmerStud:
                                return s + nameof(WindowFraming) + "_Bottom_Trimmer_Studs";
                            case StudType.TopCrippleStud:
                                return s + nameof(WindowFraming) + "_Top_Cripple_Studs";
                            case StudType.BottomCripleStud:
                                return s + nameof(WindowFraming) + "_Bottom_Cripple_Studs";
                            case StudType.SillStud:
                                return s + nameof(WindowFraming) + "_Sill";
                            case StudType.HeaderStud:
                            case StudType.TopSupportHeaderStud:
                                return s + nameof(WindowFraming) + "_Header";
                            // An unmatched stud type falls back to the node's own preview name,
                            // with no prefix added here.
                            default:
                              return WindowFraming.PreviewResourceImage;
                        }
                    case nameof(DoorFraming):

                        switch (studType)
                        {
                            case StudType.KingStud:
                                return s + nameof(DoorFraming) + "_King_Studs";
                            case StudType.TrimmerStud:
                                return s + nameof(DoorFraming) + "_Trimmer_Studs";
                            case StudType.TopTrimmerStud:
                                return s + nameof(DoorFraming) + "_Top_Trimmer_Studs";
                            case StudType.TopCrippleStud:
                                return s + nameof(DoorFraming) + "_Top_Cripple_Studs";
                            // Door sills reuse the WindowFraming sill name, for example
                            // LogWindowFraming_Sill under a log configuration.
                            case StudType.SillStud:
                                return s + nameof(WindowFraming) + "_Sill";
                            case StudType.HeaderStud:
                            case StudType.TopSupportHeaderStud:
                                return s + nameof(DoorFraming) + "_Header";
                            default:
                                // Bottom trimmer and bottom cripple studs have no door case and
                                // land here, returning the door node's own preview name.
                                return DoorFraming.PreviewResourceImage;

                        }


                    // Every other tag, including connection and nogging tabs, is treated as wall
                    // framing.
                    default:
                        switch (studType)
                        {
                            case StudType.TopStud:
                                return s + nameof(WallFraming) + "_Top_Plate";
                            case StudType.BottomStud:
                                // Only for bottom plates does the tag choose among cut, not-cut
                                // and plain variants. Example: tag Bottom_Plate_Cut with prefix
                                // Log gives LogWallFraming_Bottom_Plate_Cut.
                                switch (tag)
                                {
                                    case nameof(TreeNodeTag.Bottom_Plate_Cut):
                                        return s + nameof(WallFraming) + "_Bottom_Plate_Cut";
                                    case nameof(TreeNodeTag.Bottom_Plate__Not_Cut):
                                        return s + nameof(WallFraming) + "_Bottom_Plate__Not_Cut";
                                    default:
                                        return s + nameof(WallFraming) + "_Bottom_Plate";
                                }
                            // Nogging studs use the tag itself as the section. Example: Ct Wood on
                            // a floor host with tag Nogging gives FloorNogging.
                            case StudType.NoggingStud:
                                return s + tag;
                            case StudType.VerticalStud:
                                return s + nameof(WallFraming) + "_Vertical_Stud";
                            default:
                                return s + "OpeningFrame";

                        }
                }
            }
            catch
            {

            }
            // Every switch branch returns, so this line is reached only when something inside the
            // try throws.
            return OpeningFraming.PreviewResourceImage;
        }

        /// <summary>
        /// Renames the rule parameters of each tab through GetTabName so their captions fit Ct and
        /// mt. Null lists, items and providers are skipped, as are tabs for horizontal details,
        /// vertical holes, stud details, additional details and horizontal additional elements.
        /// Each name is rebuilt from GetTabName before any index suffix is appended, so calling
        /// this again does not stack suffixes.
        /// </summary>
        public void SetTabNames(ObservableCollectionEx<NameIRuleParameterProviderExtended> treeTabs, StructuralMaterialType mt)
        {
            try
            {
                if(treeTabs is null)
                {
                    return;
                }

                foreach (var item in treeTabs)
                {
                    // The per-tab try keeps one failing tab from stopping the loop over the
                    // remaining tabs.
                    try
                    {
                        if (item is null)
                        {
                            continue;
                        }

                        if (item.RuleParamProvider is null)
                        {
                            continue;
                        }

                        if (item.TAG == nameof(TreeNodeTag.DetailsOnHorElements)
                                || item.TAG == nameof(TreeNodeTag.VerHoleElements)
                                || item.TAG == nameof(TreeNodeTag.DetailsOnStud)
                                || item.TAG == nameof(TreeNodeTag.AdditionalDetails)
                                || item.TAG == nameof(TreeNodeTag.HorAdditionalElements)
                                )
                        {
                            continue;
                        }

                        foreach (var ruleParam in item.RuleParamProvider)
                        {
                            // CustomDisplayName parameters keep their caption and are not searched
                            // for child parameters.
                            if (ruleParam.TAG == nameof(RuleParameterExtended.CustomDisplayName))
                            {
                                continue;
                            }

                            // These three keep their caption but, unlike CustomDisplayName, still
                            // have their children renamed below.
                            if (ruleParam.TAG == nameof(RuleParameterExtended.CustomHeaderSill)
                                || ruleParam.TAG == nameof(RuleParameterExtended.JoinedOpeningBottomTrimmer)
                                || ruleParam.TAG == nameof(RuleParameterExtended.JoinedTrimmerCustomType))
                            {
                            }
                            else
                            {
                                ruleParam.DisplayName = GetTabName(Ct, ruleParam.TAG, ruleParam.GroupName, ruleParam.StudsType, mt);

                                // Nogging entries get the string from GetRomanNumberFromIndex for
                                // their Index appended, and block entries get their GetIndexString
                                // appended.
                                if (ruleParam is NoggingInfoVM)
                                {
                                    ruleParam.DisplayName += NoggingInfoVM.GetRomanNumberFromIndex(((NoggingInfoVM)ruleParam).Index);
                                }
                                if (ruleParam is NoggingBlockVm)
                                {
                                    ruleParam.DisplayName += ((NoggingBlockVm)ruleParam).GetIndexString();
                                }
                            }

                            // Double-tab openings hold child providers inside each rule
                            // parameter's ValueObject. Only values that are
                            // ObservableCollectionEx<IRuleParameterExtendedProvider> are walked,
                            // and only one level deep.
                            if (ruleParam is DoubleTabOpeningRuleParameterProviderBase)
                            {
                                try
                                {
                                    foreach (var rp in ((DoubleTabOpeningRuleParameterProviderBase)ruleParam).RuleParameters)
                                    {
                                        var p = rp.ValueObject as ObservableCollectionEx<IRuleParameterExtendedProvider>;
                                        if (p is null)
                                        {
                                            continue;
                                        }

                                        foreach (var item2 in p)
                                        {
                                            if (item2 is null)
                                            {
                                                continue;
                                            }

                                            // At this level only CustomHeaderSill and
                                            // CustomDisplayName are skipped, so joined-trimmer
                                            // children do get renamed.
                                            if (item2.TAG == nameof(RuleParameterExtended.CustomHeaderSill)
                                                || item2.TAG == nameof(RuleParameterExtended.CustomDisplayName))
                                            {
                                                continue;
                                            }

                                            item2.DisplayName = GetTabName(Ct, item2.TAG, item2.GroupName, item2.StudsType, mt);


                                            if (item2 is NoggingInfoVM)
                                            {
                                                item2.DisplayName += NoggingInfoVM.GetRomanNumberFromIndex(((NoggingInfoVM)item2).Index);
                                            }
                                            if (item2 is NoggingBlockVm)
                                            {
                                                item2.DisplayName += ((NoggingBlockVm)item2).GetIndexString();
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Asks StudTypeUtilities.GetEnumName for a name when the stud type is valid, and uses it
        /// if it is not blank. Otherwise, or if the call throws, it returns defaultValue, which
        /// SetTabNames fills with the parameter's GroupName. Example: StudType.INVALID returns the
        /// group name unchanged.
        /// </summary>
        string GetTabName(Config.ConfigurationType ct, string tabTag, string defaultValue, StudType st, StructuralMaterialType mt)
        {
            try
            {

                if (st != StudType.INVALID)
                {
                    var r = StudTypeUtilities.GetEnumName(st, ct, mt, tabTag);

                    // A blank or whitespace result counts as no answer and falls through to the
                    // default.
                    if (!string.IsNullOrWhiteSpace(r))
                    {
                        return r;
                    }
                }
            }
            catch { }

            return defaultValue;
        }
    }
}
