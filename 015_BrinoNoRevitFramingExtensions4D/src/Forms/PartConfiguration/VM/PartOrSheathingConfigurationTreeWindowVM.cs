/*
 * Builds the tree of settings pages for one configuration object. The object is either a part
 * configuration or a sheathing configuration, and the tree is shown in a tree-and-tabs window. The
 * constructor stores the object, listens to its PropertyChanged event if it has one, and then
 * builds every tree node and its tabs. Each tab and node gets a Data reference to a sub-object of
 * that same configuration, so an edit in any tab changes the shared object directly. Which nodes
 * and tabs are visible depends on the global frame host type and on the OPEN_ALL_TREE setting.
 * After the build, and after every property change, SettingsChangeed looks up a RefreshTabImages
 * method on each tab provider by reflection and calls it with the configuration object.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using BrinoNo.Repository.Configuration;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Shared;
using BrinoNo.Revit.WPFStyles.ObservableCollections;
using BrinoNo.Utilities.ErrorLogUtils;
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Reflection;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// T must be a reference type with a parameterless constructor that implements both
    /// configuration interfaces. Nodes are built only when the instance is a PartConfigurationVM or
    /// a SheathingConfigurationVM. For any other T, this class adds no nodes to TreeNodes.
    /// </summary>
    public class
        PartOrSheathingConfigurationTreeWindowVM<
            T> : TreeWindowVM where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {


        private WPF_DOC_HACk _RDOC;

        /// <summary>
        /// Plain pass-through property over _RDOC, with no checks and no change notification.
        /// </summary>
        public WPF_DOC_HACk RDOC
        {
            get { return _RDOC; }
            set { _RDOC = value; }
        }
        /// <summary>
        /// Assigning a new object here changes only what SettingsChangeed passes to
        /// RefreshTabImages. The tree built in the constructor keeps its Data references to the
        /// original object, and no PropertyChanged handler is attached to the new one.
        /// </summary>
        public T SAS { get => _sas; set => _sas = value; }

        /// <summary>
        /// The constructor always overwrites this default with its argument. When the constructor
        /// is called with no argument, _sas ends up null rather than this new instance.
        /// </summary>
        private T _sas = new T();

        /// <summary>
        /// The steps must run in this order: store the object, subscribe, then build. InitTabs and
        /// SettingsChangeed both read _sas. With a null argument, the `as` cast yields null, so no
        /// handler is attached, and both `is` checks in InitTabs fail, so the tree stays empty.
        /// </summary>
        public PartOrSheathingConfigurationTreeWindowVM(T sas = null)
        {
            _sas = sas;
            // Only configuration types that implement INotifyPropertyChanged get live image
            // refreshes. For any other type, the tab images are refreshed once, at the end of
            // InitTabs.
            INotifyPropertyChanged notifyPropertyChanged = _sas as INotifyPropertyChanged;
            if (notifyPropertyChanged != null)
            {
                // The handler is attached before InitTabs runs. Any PropertyChanged raised while
                // the tree is being built runs SettingsChangeed over only the nodes added so far.
                // The explicit call at the end of InitTabs then covers the full tree.
                notifyPropertyChanged.PropertyChanged += SettingsChangeed;
            }

            InitTabs();
        }

        /// <summary>
        /// Picks the pack URI folder for tree-node icons in the part branch, using two inputs: the
        /// frame host type and IsSteelTool. Four folders are possible. For example, a Steel host
        /// with IsSteelTool false gives the NonSheathingParts\Images\Tree\ folder. The result ends
        /// in a backslash so callers can append a file name such as "SheathingDimensionsTree.png".
        /// </summary>
        private string TreeImagesBasePathPartConf
        {
            get
            {
                switch (GLOBAL_STATE.FRAME_HOST_TYPE)
                {
                    // Wood and any host type not listed share this branch.
                    case BrinoNo.Repository.FrameHostRest.FrameHostTypeRest.Wood:
                    default:
                        return GLOBAL_STATE.IsSteelTool() ?
                            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesFloorMetal\\Tree\\" :
                             "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesFloorWood\\Tree\\";

                    case BrinoNo.Repository.FrameHostRest.FrameHostTypeRest.Steel:
                        return  GLOBAL_STATE.IsSteelTool() ?
                            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesM\\Tree\\"
                            : "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tree\\";
                }

            }
        }


        /// <summary>
        /// Same selection as TreeImagesBasePathPartConf, but the folders lack the NonSheathingParts
        /// segment. Only the sheathing branch uses this path.
        /// </summary>
        private string TreeImagesBasePathSheathingConf
        {
            get
            {
                switch (GLOBAL_STATE.FRAME_HOST_TYPE)
                {
                    case BrinoNo.Repository.FrameHostRest.FrameHostTypeRest.Wood:
                    default:
                        return GLOBAL_STATE.IsSteelTool() ?
                            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesFloorMetal\\Tree\\" :
                             "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesFloorWood\\Tree\\";

                    case BrinoNo.Repository.FrameHostRest.FrameHostTypeRest.Steel:
                        return  GLOBAL_STATE.IsSteelTool() ?
                            "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesM\\Tree\\"
                            : "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tree\\";
                }

            }
        }



        /// <summary>
        /// Works out one visibility flag from the host type, then builds the branch that matches
        /// the runtime type of _sas. Any exception is logged and swallowed. Nodes added before the
        /// failure stay in TreeNodes, and the initial image refresh is skipped.
        /// </summary>
        private void InitTabs()
        {
            // Starts as visible. Only the Wood or default branch can clear it, so a Steel host
            // always shows the connection nodes that depend on this flag.
            bool isVisibleTreeOrTab = true;
            try
            {
                switch (GLOBAL_STATE.FRAME_HOST_TYPE)
                {
                    case BrinoNo.Repository.FrameHostRest.FrameHostTypeRest.Wood:
                    default:
                        {
                            // For Wood or an unlisted host type, the L, V and T nodes (and the
                            // start/end free-end tabs) stay hidden unless OPEN_ALL_TREE is true.
                            if (GLOBAL_SETTINGS.OPEN_ALL_TREE == false)
                            {
                                isVisibleTreeOrTab = false;
                            }
                        }
                        break;


                    case BrinoNo.Repository.FrameHostRest.FrameHostTypeRest.Steel:
                        break;

                }

                // The two type tests are separate `if` statements, not an if/else, so each is
                // evaluated on its own.
                if (_sas is PartConfigurationVM sprtVM)
                {
                    InitTabsPartConfiguration(sprtVM, isVisibleTreeOrTab);
                }

                if (_sas is SheathingConfigurationVM shthVM)
                {
                    InitTabsSheathingConfiguration(shthVM, isVisibleTreeOrTab);
                }

                // Passes null for both the sender and the event arguments. SettingsChangeed
                // ignores both, so this gives every tab its first image refresh once the tree is
                // complete.
                SettingsChangeed(null, null);
            }
            catch (Exception exc)
            {
                ErrorLogger.LogError(exc);
            }
        }

        /// <summary>
        /// Calls InitDisplayAttributes on the configuration first, then appends nodes in a fixed
        /// order. The order is dimensions, layout, division profile, mark, opening, L connection, V
        /// connection, free end, T connection and CNC nailing. Each node's Data and its tabs' Data
        /// refer to sub-objects of the same configuration.
        /// </summary>
        private void InitTabsPartConfiguration(PartConfigurationVM sas, bool isVisibleTreeOrTab)
        {
            sas.InitDisplayAttributes();
            #region Dimensions


            // The constructor takes an identifier string, a localized caption, a pack URI folder
            // for the tab's images, and a second string. The part branch reuses this pattern for
            // every generic tab below.
            GenericMouseMoveChangeImageTabProviderBase sasDimsTab_1 = new GenericMouseMoveChangeImageTabProviderBase("SheathingDimensionsTree_Tab1", Ac.Mui.Localization.GetString("globalCaptionPartDimensions"),
                "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\SheatingDimensions\\", "SheathingDimensionsTree_Tab1");

            sasDimsTab_1.Data = sas.SheatingDimensionSettings;



            var sasDimsTreeViewTabs_1 = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    sasDimsTab_1

                };




            TreeViewNodeProvider sasDimsTree_1 = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionPartDimensions"),
                           sasDimsTreeViewTabs_1, "SheatingDimensions");
            // Appends a fixed file name to the part icon folder chosen by the host type and
            // IsSteelTool.
            sasDimsTree_1.ImageResourceName = TreeImagesBasePathPartConf + "SheathingDimensionsTree.png";
            sasDimsTree_1.Data = sas.SheatingDimensionSettings;
            TreeNodes.Add(sasDimsTree_1);

            #endregion


            #region Layout

            // This caption comes from FramingLocalizationUtils, whereas the node captions use
            // Ac.Mui.Localization.
            GenericMouseMoveChangeImageTabProviderBase sasLayoutTab_1 = new GenericMouseMoveChangeImageTabProviderBase("SheathingLayoutTabSingleLayer", FramingLocalizationUtils.GetString("globalCaptionPartLayout"),
                "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\SheathingLayout\\",
                "Sheathing_LayoutTree_Tab1");
            sasLayoutTab_1.Data = sas.SheatingLayoutSettings;



            SplitSettingsTabProvider sasLayoutTab_2 = new SplitSettingsTabProvider();
            // Fills in a default SplitSettings before the tab is bound, so the split tab never
            // receives a null SplitS. This changes the configuration object itself, so the default
            // stays on it after the window closes. If sas.SplitSettings is itself null, the
            // exception goes to the catch in InitTabs, and the remaining nodes are not built.
            if (sas.SplitSettings.SplitS == null)
            {
                sas.SplitSettings.SplitS = new SplitExtentions.SplitSettings();
            }
            sasLayoutTab_2.Data = sas.SplitSettings;


            // The generic layout tab comes first, followed by the split tab.
            var sasLayoutTreeViewTabs_1 = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    sasLayoutTab_1,sasLayoutTab_2

                };




            TreeViewNodeProvider sasLayoutTree_1 = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionPartLayout"),
                           sasLayoutTreeViewTabs_1, "SheathingLayout");
            sasLayoutTree_1.ImageResourceName = TreeImagesBasePathPartConf + "SheathingLayoutTree.png";
            sasLayoutTree_1.Data = sas.SheatingLayoutSettings;
            TreeNodes.Add(sasLayoutTree_1);







            // The division profile tab uses the same SheatingLayoutSettings object, image folder
            // and last argument as the layout tab. The Layout and Division Profile nodes therefore
            // edit one shared settings object.
            GenericMouseMoveChangeImageTabProviderBase divisionProfileLayoutTab_1 = new GenericMouseMoveChangeImageTabProviderBase("DivisionProfileSingleLayerTab", FramingLocalizationUtils.GetString("globalCaptionPartLayout"),
                "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\SheathingLayout\\",
                "Sheathing_LayoutTree_Tab1");
            divisionProfileLayoutTab_1.Data = sas.SheatingLayoutSettings;



            var divisionProfileLayoutTreeViewTabs_1 = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    divisionProfileLayoutTab_1



                };

            TreeViewNodeProvider divisionProfileLayoutTree_1 = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionDivisionProfile"),
                           divisionProfileLayoutTreeViewTabs_1, "DivisionProfile");
            // Reuses the layout icon. The Mark and CNC nodes below do the same.
            divisionProfileLayoutTree_1.ImageResourceName = TreeImagesBasePathPartConf + "SheathingLayoutTree.png";
            divisionProfileLayoutTree_1.Data = sas.SheatingLayoutSettings;
            TreeNodes.Add(divisionProfileLayoutTree_1);

            #endregion
            #region Mark



            // The mark tab and node both hold SheatingMarkSettings.
            GenericMouseMoveChangeImageTabProviderBase sasMarkTab_1 = new GenericMouseMoveChangeImageTabProviderBase("SheatingMarkTabSingleLayer", FramingLocalizationUtils.GetString("globalCaptionSheathingMark"),
                "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\Mark\\",
                "Sheathing_MarkTree_Tab1");
            sasMarkTab_1.Data = sas.SheatingMarkSettings;



            var sasMarkTreeViewTabs_1 = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    sasMarkTab_1



                };

            TreeViewNodeProvider sasMarkTree_1 = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionSheathingMark"),
                           sasMarkTreeViewTabs_1, "SheathingMark");
            sasMarkTree_1.ImageResourceName = TreeImagesBasePathPartConf + "SheathingLayoutTree.png";
            sasMarkTree_1.Data = sas.SheatingMarkSettings;
            TreeNodes.Add(sasMarkTree_1);


            #endregion
            #region Opening



            GenericMouseMoveChangeImageTabProviderBase openingOffsetTab_1 = new GenericMouseMoveChangeImageTabProviderBase("AdditionalOpeningOffsetTabTabSingleLayer", FramingLocalizationUtils.GetString("globalCaptionOpening"),
                "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\Opening\\",
                "Sheathing_OpeningTree_Tab1");
            // The opening tab and node both hold AdditionalOpeningOffsets.
            openingOffsetTab_1.Data = sas.AdditionalOpeningOffsets;



            var openingOffsetTreeViewTabs_1 = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    openingOffsetTab_1



                };

            TreeViewNodeProvider openingOffsetTree_1 = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionOpening"),
                           openingOffsetTreeViewTabs_1, "Opening");
            openingOffsetTree_1.ImageResourceName = TreeImagesBasePathPartConf + "OpeningTree.png";
            openingOffsetTree_1.Data = sas.AdditionalOpeningOffsets;
            TreeNodes.Add(openingOffsetTree_1);

            #endregion
            #region L Connection



            // The L connection node has two tabs, each bound to one corner sub-object of
            // LConnectionSettings. The node itself holds the whole LConnectionSettings.
            GenericMouseMoveChangeImageTabProviderBase lOutterCornerInner_1 = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTabSingleLayer",
                Ac.Mui.Localization.GetString("globalCaptionOuterCorner"),
               "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\L\\Outer-Corner-Inner-Sheating\\",
               "LConnectionTree_Tab1");

            lOutterCornerInner_1.Data = sas.LConnectionSettings.OuterCorner;

            GenericMouseMoveChangeImageTabProviderBase lOutterCornerInner_2 = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTabSingleLayer",
                  Ac.Mui.Localization.GetString("globalCaptionInnerInnerCorner"),
               "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\L\\Inner-Corner-Inner-Sheating\\",
               "LConnectionTree_Tab2");
            lOutterCornerInner_2.Data = sas.LConnectionSettings.InnerCorner;

            // The inner-corner tab is listed before the outer-corner tab, even though the
            // outer-corner tab was created first.
            var lOutterCornerInner_ = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                  lOutterCornerInner_2,
                  lOutterCornerInner_1

                };

            TreeViewNodeProvider lOutterCornerInner = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionLConnection"),
                           lOutterCornerInner_, "LOutterCornerInner");
            lOutterCornerInner.ImageResourceName = TreeImagesBasePathPartConf + "LConnectionTree.png";
            lOutterCornerInner.Data = sas.LConnectionSettings;
            // Hidden when the flag from InitTabs is false, which happens for a Wood or unlisted
            // host without OPEN_ALL_TREE.
            lOutterCornerInner.IsVisible = isVisibleTreeOrTab;
            TreeNodes.Add(lOutterCornerInner);



            // Mirrors the L connection tabs, with the same identifier and last-argument strings.
            // Only the image folders under Tabs\V differ, and the data comes from
            // VConnectionSettings.
            GenericMouseMoveChangeImageTabProviderBase vOutterCornerInner_1 = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTabSingleLayer",
                Ac.Mui.Localization.GetString("globalCaptionOuterCorner"),
               "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\V\\Outer-Corner-Inner-Sheating\\",
               "LConnectionTree_Tab1");

            vOutterCornerInner_1.Data = sas.VConnectionSettings.OuterCorner;

            GenericMouseMoveChangeImageTabProviderBase vOutterCornerInner_2 = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTabSingleLayer",
                   Ac.Mui.Localization.GetString("globalCaptionInnerInnerCorner"),
               "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\V\\Inner-Corner-Inner-Sheating\\",
               "LConnectionTree_Tab2");
            vOutterCornerInner_2.Data = sas.VConnectionSettings.InnerCorner;

            var vOutterCornerInner_ = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                   vOutterCornerInner_2,
                  vOutterCornerInner_1


                };


            // Uses the same "LOutterCornerInner" key string as the L connection node above.
            TreeViewNodeProvider vOutterCornerInner = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionVConnectionTree"),
                           vOutterCornerInner_, "LOutterCornerInner");
            vOutterCornerInner.ImageResourceName = TreeImagesBasePathPartConf + "VConnectionTree.png";
            vOutterCornerInner.Data = sas.VConnectionSettings;
            vOutterCornerInner.IsVisible = isVisibleTreeOrTab;
            TreeNodes.Add(vOutterCornerInner);

            #endregion
            #region F Connection

            // In this node only the start/end tab follows the visibility flag. The node and the
            // two free-end tabs are always shown. With the flag false, the node still appears,
            // with two visible tabs.
            GenericMouseMoveChangeImageTabProviderBase fStart_1 = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTabSingleLayer", Ac.Mui.Localization.GetString("globalCaptionStartEndConnection"),
               "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\EndConnection\\Start-End-Connection-Inner\\",
               "EndConnectionTree_Tab1");
            fStart_1.Data = sas.FreeEndConnectionSettings.StartEndConnectionSheatingSettings;
            fStart_1.IsVisible = isVisibleTreeOrTab;
            GenericMouseMoveChangeImageTabProviderBase fStart_2 = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSingleSettingsTabSingleLayer", FramingLocalizationUtils.GetString("globalCaptionFreeEndStart"),
                "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\EndConnection\\Free-End-Outer-Inner\\",
                "EndConnectionTree_Tab3");
            fStart_2.Data = sas.FreeEndConnectionSettings.FreeEndConnectionSheatingSettings;




            GenericMouseMoveChangeImageTabProviderBase fEnd_2 = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSingleSettingsTabSingleLayer", Ac.Mui.Localization.GetString("globalCaptionFreeEndEnd"),
                "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\EndConnection\\Free-End-End-Outer-Inner\\",
                "EndConnectionTree_Tab4");
            fEnd_2.Data = sas.FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings;

            // Tab order: start/end, free-end start, free-end end.
            var fConnection_ = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                 fStart_1,fStart_2,fEnd_2

                };






            TreeViewNodeProvider fConnection = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionFreeEndConnection"),
                           fConnection_, "FConnection");
            fConnection.ImageResourceName = TreeImagesBasePathPartConf + "EndConnectionTree.png";
            fConnection.Data = sas.FreeEndConnectionSettings;
            TreeNodes.Add(fConnection);

            #endregion
            #region T Connection

            // The T connection tab is bound to the whole TConnectionSettings object, and the node
            // is hidden by the same flag as the L and V nodes.
            GenericMouseMoveChangeImageTabProviderBase tConnection_1 = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTabSingleLayer", Ac.Mui.Localization.GetString("globalCaptionTConnection"),
                "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\T\\",
                "TConnectionTree_Tab1");
            tConnection_1.Data = sas.TConnectionSettings;

            var tConnection_ = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                 tConnection_1

                };

            TreeViewNodeProvider tConnection = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionTConnection"),
                           tConnection_, "TConnection");
            tConnection.ImageResourceName = TreeImagesBasePathPartConf + "TConnectionTree.png";
            tConnection.Data = sas.TConnectionSettings;
            tConnection.IsVisible = isVisibleTreeOrTab;
            TreeNodes.Add(tConnection);

            #endregion
            #region CNC

            // This tab is created without constructor arguments, so its caption is set through
            // DisplayName instead.
            CncNailingTab cncNailingTab_1 = new CncNailingTab();
            cncNailingTab_1.DisplayName = Ac.Mui.Localization.GetString("globalCaptionPartCncNailing");
            cncNailingTab_1.Data = sas.CncNailingSettings;

            ObservableCollectionEx<ITreeViewTabProvider> cncNailing_ = new ObservableCollectionEx<ITreeViewTabProvider>
            {
                cncNailingTab_1

            };




            TreeViewNodeProvider cncNailing = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionPartCncNailing"),
                           cncNailing_, "SheathingCncNailing");
            cncNailing.ImageResourceName = TreeImagesBasePathPartConf + "SheathingLayoutTree.png";
            // The node holds SheatingLayoutSettings, while its only tab holds CncNailingSettings.
            cncNailing.Data = sas.SheatingLayoutSettings;
            // Reads OPEN_ALL_TREE directly instead of the host-dependent flag. The CNC node is
            // hidden whenever that setting is false, even on a Steel host.
            cncNailing.IsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;
            TreeNodes.Add(cncNailing);

            #endregion
        }

        /// <summary>
        /// Builds the same sequence of nodes as the part branch, but uses dedicated tab provider
        /// types. Most nodes get paired inner and outer sheathing tabs. InitDisplayAttributes is
        /// called on each settings sub-object before any tab is bound. Some calls pass explicit
        /// flags (false for dimensions and L, true for V), and the others use the method's default.
        /// </summary>
        private void InitTabsSheathingConfiguration(SheathingConfigurationVM sas, bool isVisibleTreeOrTab)
        {
            sas.SheatingDimensionSettings.InitDisplayAttributes(false);
            sas.LConnectionSettings.InitDisplayAttributes(false);
            sas.VConnectionSettings.InitDisplayAttributes(true);
            sas.TConnectionSettings.InitDisplayAttributes();
            sas.FreeEndConnectionSettings.InitDisplayAttributes();
            sas.SheatingLayoutSettings.InitDisplayAttributes();
            sas.SheatingMarkSettings.InitDisplayAttributes();
            sas.AdditionalOpeningOffsets.InitDisplayAttributes();

            // The dimensions node has a single dedicated tab bound to SheatingDimensionSettings,
            // with no inner/outer split.
            SheatingDimensionsTabProvider sasDims_1 = new SheatingDimensionsTabProvider();
            sasDims_1.Data = sas.SheatingDimensionSettings;

            ObservableCollectionEx<ITreeViewTabProvider> sasDimsTreeViewTabs = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    sasDims_1

                };

            TreeViewNodeProvider sasDimsTree = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionSheatingDimensions"), sasDimsTreeViewTabs, "SheatingDimensions");
            sasDimsTree.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingDimensionsTree.png";
            sasDimsTree.Data = sas.SheatingDimensionSettings;
            TreeNodes.Add(sasDimsTree);


            SheatingLayoutInnerTabProvider sasLayout_1 = new SheatingLayoutInnerTabProvider();
            // The layout and division profile tabs below all bind to the same two objects,
            // InnerSheathing and OuterSheathing. The two nodes therefore edit the same inner and
            // outer settings through different tab types.
            sasLayout_1.Data = sas.SheatingLayoutSettings.InnerSheathing;

            SheatingLayoutOuterTabProvider sasLayout_2 = new SheatingLayoutOuterTabProvider();
            sasLayout_2.Data = sas.SheatingLayoutSettings.OuterSheathing;


            DivisionProfileInnerTabProvider sasLayout_3 = new DivisionProfileInnerTabProvider();
            sasLayout_3.Data = sas.SheatingLayoutSettings.InnerSheathing;

            DivisionProfileOuterTabProvider sasLayout_4 = new DivisionProfileOuterTabProvider();
            sasLayout_4.Data = sas.SheatingLayoutSettings.OuterSheathing;

            var sasLayoutTreeViewTabs_1 = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    sasLayout_1,sasLayout_2

                };
            var divisionProfileLayoutTreeViewTabs_1 = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                   sasLayout_3,sasLayout_4

                };

            // This node is added before the division profile node, keeping the same order as the
            // part branch.
            TreeViewNodeProvider sasLayoutTree = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionSheathingLayout"),
                           sasLayoutTreeViewTabs_1, "SheathingLayout");
            sasLayoutTree.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingLayoutTree.png";
            sasLayoutTree.Data = sas.SheatingLayoutSettings;
            TreeNodes.Add(sasLayoutTree);


            TreeViewNodeProvider divisionProfileLayoutTree = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionDivisionProfile"),
                           divisionProfileLayoutTreeViewTabs_1, "DivisionProfile");
            divisionProfileLayoutTree.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingLayoutTree.png";
            divisionProfileLayoutTree.Data = sas.SheatingLayoutSettings;
            TreeNodes.Add(divisionProfileLayoutTree);
            // The mark node has inner and outer tabs bound to the two halves of
            // SheatingMarkSettings. The node holds the parent object.
            SheatingMarkInnerTabProvider sasMark_1 = new SheatingMarkInnerTabProvider();
            sasMark_1.Data = sas.SheatingMarkSettings.InnerSheathing;

            SheatingMarkOuterTabProvider sasMark_2 = new SheatingMarkOuterTabProvider();
            sasMark_2.Data = sas.SheatingMarkSettings.OuterSheathing;

            var sasMarkTreeViewTabs = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    sasMark_1,sasMark_2

                };

            TreeViewNodeProvider sasMarkTree = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionSheathingMark"),
                           sasMarkTreeViewTabs, "SheathingMark");
            sasMarkTree.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingLayoutTree.png";
            sasMarkTree.Data = sas.SheatingMarkSettings;
            TreeNodes.Add(sasMarkTree);

            // The opening node has inner and outer tabs over AdditionalOpeningOffsets.
            AdditionalOpeningOffsetInnerTabProvider sasOpening_1 = new AdditionalOpeningOffsetInnerTabProvider();
            sasOpening_1.Data = sas.AdditionalOpeningOffsets.InnerSheathing;

            AdditionalOpeningOffsetOutterTabProvider sasOpening_2 = new AdditionalOpeningOffsetOutterTabProvider();
            sasOpening_2.Data = sas.AdditionalOpeningOffsets.OuterSheathing;

            var sasOpeningTreeViewTabs = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    sasOpening_1,sasOpening_2

                };

            TreeViewNodeProvider sasOpeningTree = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionOpening"),
                           sasOpeningTreeViewTabs, "Opening");
            sasOpeningTree.ImageResourceName = TreeImagesBasePathSheathingConf + "OpeningTree.png";
            sasOpeningTree.Data = sas.AdditionalOpeningOffsets;
            TreeNodes.Add(sasOpeningTree);

            // The four L tabs each bind to one corner/sheathing combination of
            // LConnectionSettings.
            LOutterCornerInnerTabProvider sasLOutter_1 = new LOutterCornerInnerTabProvider();
            sasLOutter_1.Data = sas.LConnectionSettings.OuterCornerInnerSheatingSettings;
            LOuterCornerOuterTabProvider sasLOutter_2 = new LOuterCornerOuterTabProvider();
            sasLOutter_2.Data = sas.LConnectionSettings.OuterCornerOuterSheatingSettings;

            LInnerCornerOuterTabProvider sasLIner_1 = new LInnerCornerOuterTabProvider();
            sasLIner_1.Data = sas.LConnectionSettings.InnerCornerOuterSheatingSettings;
            LInnerCornerInnerTabProvider sasLIner_2 = new LInnerCornerInnerTabProvider();
            sasLIner_2.Data = sas.LConnectionSettings.InnerCornerInnerSheatingSettings;

            ConnectionTabProvider sasTConnec_1 = new ConnectionTabProvider();
            sasTConnec_1.Data = sas.TConnectionSettings.Settings;


            var sasLTreeViewTabs = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    sasLOutter_1,sasLIner_2,sasLOutter_2,sasLIner_1

                };
            var sasTTreeViewTabs = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    sasTConnec_1

                };


            TreeViewNodeProvider sasLTree = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionLConnection"),
                           sasLTreeViewTabs, "LOutterCornerInner");
            sasLTree.ImageResourceName = TreeImagesBasePathSheathingConf + "LConnectionTree.png";
            sasLTree.Data = sas.LConnectionSettings;
            sasLTree.IsVisible = isVisibleTreeOrTab;
            TreeNodes.Add(sasLTree);


            // The V tabs use the generic provider with "PartConnectionSettingsTab". Their image
            // folders are under Resources\Images\Tabs\V, not under NonSheathingParts.
            GenericMouseMoveChangeImageTabProviderBase sasVTree_2 = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTab", Ac.Mui.Localization.GetString("globalCaptionOuterInnerSheating"),
                "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Outer-Corner-Inner-Sheating\\",
                "LConnectionTree_Tab1");
            sasVTree_2.Data = sas.VConnectionSettings.OuterCornerInnerSheatingSettings;
            GenericMouseMoveChangeImageTabProviderBase sasVTree_4 = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTab", Ac.Mui.Localization.GetString("globalCaptionOuterOutterSheating"),
                "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Outer-Corner-Outer-Sheating\\",
                "LConnectionTree_Tab3");
            sasVTree_4.Data = sas.VConnectionSettings.OuterCornerOuterSheatingSettings;


            GenericMouseMoveChangeImageTabProviderBase sasVTree_1 = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTab", Ac.Mui.Localization.GetString("globalCaptionInnerOuterSheating"),
                "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Inner-Corner-Outer-Sheating\\",
                "LConnectionTree_Tab4");
            sasVTree_1.Data = sas.VConnectionSettings.InnerCornerOuterSheatingSettings;
            GenericMouseMoveChangeImageTabProviderBase sasVTree_3 = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsTab", Ac.Mui.Localization.GetString("globalCaptionInnerInnerSheating"),
                "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Inner-Corner-Inner-Sheating\\",
                "LConnectionTree_Tab2");
            sasVTree_3.Data = sas.VConnectionSettings.InnerCornerInnerSheatingSettings;
            // The list order 2, 3, 4, 1 yields outer-inner, inner-inner, outer-outer, inner-outer,
            // which matches the L tab order.
            ObservableCollectionEx<ITreeViewTabProvider> sasVTree = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    sasVTree_2,sasVTree_3,sasVTree_4,sasVTree_1

                };
            TreeViewNodeProvider sasVTreeNodeOut = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionVConnectionTree"),
                           sasVTree, "LOutterCornerInner");
            sasVTreeNodeOut.ImageResourceName = TreeImagesBasePathSheathingConf + "VConnectionTree.png";
            sasVTreeNodeOut.Data = sas.VConnectionSettings;
            sasVTreeNodeOut.IsVisible = isVisibleTreeOrTab;
            TreeNodes.Add(sasVTreeNodeOut);

            // Only the two start/end tabs follow the visibility flag. The free-end start and end
            // tabs and the node are always visible.
            FreeStartEndInner sasF_1 = new FreeStartEndInner();
            sasF_1.Data = sas.FreeEndConnectionSettings.StartEndConnectionInnerSheatingSettings;
            sasF_1.IsVisible = isVisibleTreeOrTab;
            FreeStartEndOuter sasF_2 = new FreeStartEndOuter();
            sasF_2.Data = sas.FreeEndConnectionSettings.StartEndConnectionOuterSheatingSettings;
            sasF_2.IsVisible = isVisibleTreeOrTab;
            FreeEndStartTabProvider sasF_3 = new FreeEndStartTabProvider();
            sasF_3.Data = sas.FreeEndConnectionSettings.FreeEndConnectionSheatingSettings;

            FreeEndEndTabProvider sasF_4 = new FreeEndEndTabProvider();
            sasF_4.Data = sas.FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings;

            var sasF_ = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                 sasF_1,sasF_2,sasF_3,sasF_4

                };




            TreeViewNodeProvider sasFTree = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionFreeEndConnection"),
                           sasF_, "FConnection");
            sasFTree.ImageResourceName = TreeImagesBasePathSheathingConf + "EndConnectionTree.png";
            sasFTree.Data = sas.FreeEndConnectionSettings;
            TreeNodes.Add(sasFTree);



            // The T node is added after the free-end node, so the order of TreeNodes matches the
            // part branch.
            TreeViewNodeProvider sasTTree = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionTConnection"),
                          sasTTreeViewTabs, "TConnection");
            sasTTree.ImageResourceName = TreeImagesBasePathSheathingConf + "TConnectionTree.png";
            sasTTree.Data = sas.TConnectionSettings;
            sasTTree.IsVisible = isVisibleTreeOrTab;
            TreeNodes.Add(sasTTree);



            #region CNC

            // Unlike the part branch, no DisplayName is set on this CNC tab.
            CncNailingTab cncNailingTab_1 = new CncNailingTab();
            cncNailingTab_1.Data = sas.CncNailingSettings;

            ObservableCollectionEx<ITreeViewTabProvider> cncNailing_ = new ObservableCollectionEx<ITreeViewTabProvider>
            {
                cncNailingTab_1

            };




            TreeViewNodeProvider cncNailing = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionSheathingCncNailing"),
                           cncNailing_, "SheathingCncNailing");
            cncNailing.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingLayoutTree.png";
            cncNailing.Data = sas.SheatingLayoutSettings;
            // As in the part branch, this depends only on OPEN_ALL_TREE, whatever the host type.
            cncNailing.IsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;
            TreeNodes.Add(cncNailing);

            #endregion
        }


        /// <summary>
        /// Ignores sender and e, so any property change on the configuration refreshes the images
        /// of every tab in every node. Tab providers are not required to have RefreshTabImages. The
        /// method is found by name through reflection and skipped when it is absent. Every failure
        /// is swallowed: the inner catch covers one tab, and the outer catch covers enumerating the
        /// nodes themselves.
        /// </summary>
        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {

            try
            {


                foreach (var item in TreeNodes)
                {
                    foreach (var b in item.TabsProvider)
                    {

                        try
                        {
                            // GetMethod(string) searches public methods only. If a provider type
                            // has several public overloads with this name, it throws
                            // AmbiguousMatchException, the inner catch swallows it, and that tab
                            // keeps its old images.
                            MethodInfo m = b.GetType().GetMethod("RefreshTabImages");

                            if (m != null)
                            {

                                // SAS is re-read for each tab. A null SAS fails both tests, so
                                // nothing is invoked.
                                if (this.SAS is PartConfigurationVM || this.SAS is SheathingConfigurationVM)
                                {
                                    // Passes the configuration as the only argument. A
                                    // RefreshTabImages whose parameters do not accept exactly this
                                    // one object throws on Invoke, and the exception is swallowed
                                    // for that tab alone.
                                    m.Invoke(b, new object[] { this.SAS });


                                }

                            }


                        }
                        catch
                        { }
                    }

                }

            }
            catch
            { }







        }

    }
}
