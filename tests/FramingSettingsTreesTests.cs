/*
 * Builds the framing settings trees from their view models and checks which nodes and tabs appear,
 * which pictures they show, and how instance configurations are saved. Several view models read
 * process-wide state: the configuration root in the AppDomain data, GLOBAL_STATE.FRAME_HOST_TYPE
 * and GLOBAL_SETTINGS.DocumentStatic. The fields capture these values at construction, and the
 * constructor points the root at a fresh temporary folder. Dispose restores them and removes the
 * folder, so a test may change the host type or document freely.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;
using BrinoNo.Revit.FramingExtensions4D.Classes.Parts.PartConfiguration.VM.Repository;
using BrinoNo.Revit.FramingExtensions4D.Forms;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using BrinoNo.Revit.FramingExtensions4D.Forms.RP;
using BrinoNo.Revit.WPFStyles.ObservableCollections;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using Xunit;

namespace BrinoNo.Tests
{
    /// <summary>
    /// The configurations are kept in a folder of their own; the framing state is restored after each test.
    /// </summary>
    public class FramingSettingsTreesTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "BrinoNoTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The previous root value, restored by Dispose; it is null if it was never set.
        /// </summary>
        private readonly object _rootSetting = AppDomain.CurrentDomain.GetData("ApplicationData_ConfigsRootPath");
        private readonly FrameHostType _host = GLOBAL_STATE.FRAME_HOST_TYPE;
        private readonly Document _document = GLOBAL_SETTINGS.DocumentStatic;

        public FramingSettingsTreesTests()
        {
            // Points the configuration root at this test's folder.
            AppDomain.CurrentDomain.SetData("ApplicationData_ConfigsRootPath", _root);
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData("ApplicationData_ConfigsRootPath", _rootSetting);
            GLOBAL_STATE.FRAME_HOST_TYPE = _host;
            GLOBAL_SETTINGS.DocumentStatic = _document;
            // Reset to false rather than restored from a captured value.
            GLOBAL_SETTINGS.OPEN_ALL_TREE = false;
            if (Directory.Exists(_root)) Directory.Delete(_root, true);
        }

        /// <summary>
        /// Returns the first tab carrying the tag across all nodes; First throws if none has it.
        /// </summary>
        private static TreeViewTabProviderBase Tab(TreeWindowVM tree, string tag)
        {
            return tree.TreeNodes.SelectMany(x => x.TabsProvider).OfType<TreeViewTabProviderBase>().First(x => x.TAG == tag);
        }

        [Fact]
        public void SmartAssembliesTreeShowsTheSettingsAndFollowsTheirChanges()
        {
            // HideOldUiOptions and the opening threshold are set before the tree is built.
            var sas = new SmartAssembliesSettingsVM { HideOldUiOptions = true, CutIsOpeningIfBiggerThen = 5 };
            var tree = new SmartAssembliesTreeWindowVM(sas);

            // Seven nodes in this order, two of them tagged DimPriority; with these settings the
            // second, third and fifth are hidden.
            Assert.Equal(new[] { "MainElementGeometry", "HostedNestedDetails", "HostedNestedMasses", "SmartDimensions", "Rebar", "DimPriority", "DimPriority" },
                tree.TreeNodes.Select(x => x.Tag));
            Assert.Equal(new[] { true, false, false, true, false, true, true }, tree.TreeNodes.Select(x => x.IsVisible));
            // Twenty tabs across all nodes.
            Assert.Equal(20, tree.TreeNodes.Sum(x => x.TabsProvider.Count));
            Assert.Equal("..\\Resources\\Images\\SM\\Tabs\\OpeningsTLDO.png", Tab(tree, "Openings").TabInnerImage);
            Assert.Equal("..\\Resources\\Images\\SM\\Tabs\\CommonDimensioningF.png", Tab(tree, "CommonDimensioningInView").TabInnerImage);

            // The settings are changed after the tree exists, and the pictures asserted next
            // differ from the earlier ones, so the tabs pick up later changes to the same settings
            // object.
            sas.PositioningRule = DimensionPositioningRules.NoRule;
            sas.JoinOpeningsInOneLine = true;
            sas.VisibilitySteelDetails.Back = true;
            sas.HostedConcreteSplitOnEquality.SplitDimensionsOnEquality = true;
            sas.MainElementPriorities.Priorities.First(x => x.Face == "Side").IsDimensioned = true;
            sas.DimesnionPrioritys.Priority.First(x => x.Item == DimensionableItemType.Openings).IsSelected = true;
            sas.DimesnionPrioritys.NotePositioningSettings.PutNoteUnderlines = true;
            sas.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineLeft = true;

            Assert.Equal("..\\Resources\\Images\\SM\\Tabs\\OpeningsNSJDO.png", Tab(tree, "Openings").TabInnerImage);
            Assert.Equal("..\\Resources\\Images\\SM\\Tabs\\HDCommonDimensioningFB.png", Tab(tree, "HDCommonDimensioningInView").TabInnerImage);
            Assert.Equal("..\\Resources\\Images\\SM\\Tabs\\HMJointDimensionsJ.png", Tab(tree, "HMSlitOnEquality").TabInnerImage);
            Assert.Equal("..\\Resources\\Images\\SM\\Tabs\\CommonDimensioningFS.png", Tab(tree, "CommonDimensioningInView").TabInnerImage);
            // The dimensioning priority tab also changes its side picture, checked by the end of
            // its path.
            Assert.EndsWith("\\SM\\TabSide\\DimensionPrioritySideOO.png", Tab(tree, "DimensioningPriority").TabOutterImage);
            Assert.Equal("..\\Resources\\Images\\SM\\Tabs\\NotePositioningL.png", Tab(tree, "NotesPositioning").TabInnerImage);
        }
    
        [Fact]
        public void PartTreeShowsThePagesOfTheHostAndHoverPictures()
        {
            // Set before the tree is built; the floor frame case below shows that the nodes shown
            // depend on it.
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
            var part = new PartConfigurationVM { ConfigurationName = "Studs" };
            var tree = new PartOrSheathingConfigurationTreeWindowVM<PartConfigurationVM>(part);

            Assert.Equal(new[] { "SheatingDimensions", "SheathingLayout", "DivisionProfile", "SheathingMark", "Opening", "LOutterCornerInner", "LOutterCornerInner", "FConnection", "TConnection", "SheathingCncNailing" },
                tree.TreeNodes.Select(x => x.Tag));
            // For a wall frame every node but the last, CNC nailing, is shown.
            Assert.Equal(new[] { true, true, true, true, true, true, true, true, true, false }, tree.TreeNodes.Select(x => x.IsVisible));
            Assert.EndsWith("\\NonSheathingParts\\Images\\Tree\\SheathingDimensionsTree.png", tree.TreeNodes[0].ImageResourceName);
            Assert.NotNull(part.SplitSettings.SplitS);
            // The second tab of the layout node holds the part's own SplitSettings object.
            Assert.Same(part.SplitSettings, tree.TreeNodes[1].TabsProvider[1].Data);

            var tTab = (MouseMoveChangeImageTabBase)tree.TreeNodes[8].TabsProvider[0];
            // Hovering with the first-layer settings swaps in the T1 picture, and leaving restores
            // the plain one.
            tTab.MouseEnterCommand.Execute(part.TConnectionSettings.Settings.LConnectionFirstLayerSettings);
            Assert.EndsWith("\\Images\\Tabs\\T\\TConnectionTree_Tab1_2D_T1.png", tTab.TabInnerImage);
            tTab.MouseLeaveCommand.Execute(null);
            Assert.EndsWith("\\Images\\Tabs\\T\\TConnectionTree_Tab1_2D.png", tTab.TabInnerImage);

            // For a floor frame the sixth, seventh, ninth and tenth nodes are hidden, and only the
            // last two of the eighth node's four tabs are shown.
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.FloorFrame;
            var sheathing = new SheathingConfigurationVM();
            var sheathingTree = new PartOrSheathingConfigurationTreeWindowVM<SheathingConfigurationVM>(sheathing);
            Assert.Equal(new[] { true, true, true, true, true, false, false, true, false, false }, sheathingTree.TreeNodes.Select(x => x.IsVisible));
            Assert.Equal(new[] { false, false, true, true }, sheathingTree.TreeNodes[7].TabsProvider.Cast<TreeViewTabProviderBase>().Select(x => x.IsVisible));
            Assert.EndsWith("\\ImagesFloorWood\\Tree\\SheathingLayoutTree.png", sheathingTree.TreeNodes[1].ImageResourceName);
            // The layout tabs hold the inner and outer sheathing settings objects themselves.
            Assert.Equal(new object[] { sheathing.SheatingLayoutSettings.InnerSheathing, sheathing.SheatingLayoutSettings.OuterSheathing },
                sheathingTree.TreeNodes[1].TabsProvider.Select(x => x.Data));
        }

        [Fact]
        public void InstanceConfigurationIsSavedBackIntoItsOriginal()
        {
            var doc = new Document("Parts", "");
            using (var t = new Transaction(doc, "profiles"))
            {
                t.Start();
                var profile = doc.AddElement(new FamilySymbol());
                profile.SetCategoryInternal(BuiltInCategory.OST_DivisionProfile);
                profile.SetNameInternal("Groove");
                t.Commit();
            }
            // Set before any configuration is built, since the available division profiles come
            // out of this project.
            GLOBAL_SETTINGS.DocumentStatic = doc;
            var original = new SheathingConfigurationVM { ConfigurationName = "OSB", GUID = "A1" };
            // Persisted under the temporary root, where the repository and the fresh one below
            // find "OSB".
            original.Persist("");
            var repository = new ModifySingePartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>(
                new PartOrSheathingConfiguration { SheathingConfiguration = original });
            // The project's "Groove" profile plus a "-- None --" entry.
            Assert.Equal(new[] { "Groove", "-- None --" }, original.AvailableDivisionProfiles.Select(x => x.TypeName));

            var instance = new SheathingConfigurationVM { ConfigurationName = "OSB wall 3", GUID = "A1" };
            // An instance sharing the original's GUID "A1" is accepted: its GUID becomes
            // "A1Instance", and the default info takes its name.
            Assert.True(repository.SaveConfigurationWithInstanceLogic(instance));
            Assert.Equal("A1Instance", instance.GUID);
            Assert.Equal("OSB wall 3", repository.DefaultConfigInfo.ConfigurationName);
            // An unknown GUID "B2", with true as the second argument, is refused.
            Assert.False(repository.SaveConfigurationWithInstanceLogic(new SheathingConfigurationVM { GUID = "B2" }, true));

            instance.SheatingDimensionSettings.Vertical.Width = 1.25;
            // Saving the instance again writes its width into the stored original: the copy read
            // by name keeps GUID "A1" and has 1.25, while the original object in memory still
            // holds 0.
            Assert.True(repository.SaveConfigurationWithInstanceLogic(instance));
            var saved = repository.GetConfiguration("OSB");
            Assert.Equal("A1", saved.GUID);
            Assert.Equal(1.25, saved.SheatingDimensionSettings.Vertical.Width);
            Assert.Equal(0, original.SheatingDimensionSettings.Vertical.Width);

            // A new repository reads the same values back from the folder, with both profiles
            // still listed.
            var fromDisk = new PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>().GetConfiguration("OSB");
            Assert.Equal(1.25, fromDisk.SheatingDimensionSettings.Vertical.Width);
            Assert.Equal(2, fromDisk.AvailableDivisionProfiles.Count);
        }
    
        [Fact]
        public void FramingTreeNodesFollowTheHostAndTheKindOfFraming()
        {
            // The host type is set to floor to match the tree info built below.
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.FloorFrame;
            var floor = new TreeNodesInfoVM(FrameHostType.FloorFrame);
            Assert.Equal("FloorOpeningFrame", floor.WallFraming.PreviewResourceImage);
            Assert.Equal("Bridging", floor.Nogging2.PreviewResourceImage);
            Assert.EndsWith("\\Tree\\FloorFrame\\ContinuousNoging.png", floor.Nogging2.ResourceImage);
            Assert.False(floor.LConnection.IsVisible);
            // Door framing with a sill stud maps to the floor window sill picture.
            Assert.Equal("FloorWindowFraming_Sill", floor.GetPreviewImage("DoorFraming", StudType.SillStud));

            // For the batten info of a floor host, the pictures start with Batten and the second
            // nogging node is hidden.
            var batten = TreeNodesInfoVM.GetBattenInfo(FrameHostType.FloorFrame);
            Assert.Equal("BattenWindowFraming_King_Studs", batten.GetPreviewImage("OpeningFraming", StudType.KingStud));
            Assert.Equal("BattenNogging", batten.GetPreviewImage("Nogging", StudType.NoggingStud));
            Assert.Equal("BattenWallFraming_Bottom_Plate_Cut", batten.GetPreviewImage("Bottom_Plate_Cut", StudType.BottomStud));
            Assert.Equal("BattenFreeEnd", batten.LConnection.PreviewResourceImage);
            Assert.Equal("Batten", batten.Nogging.DisplayName);
            Assert.False(batten.Nogging2.IsVisible);

            // A regular row nogging, and a tab whose tag marks a custom display name.
            var rows = new NoggingInfoVM { TAG = "Row", GroupName = "Nogging", Index = 1 };
            var named = new NoggingInfoVM { TAG = RuleParameterExtended.CustomDisplayName, DisplayName = "Mine" };
            var tabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>
            {
                new NameIRuleParameterProviderExtended { TAG = "Nogging2", IsVisible = true, RuleParamProvider = { rows, named } },
                new NameIRuleParameterProviderExtended { TAG = "Bridging", IsVisible = false }
            };
            // After SetTo the Nogging2 tab is hidden, and the Bridging tab is shown with the
            // batten nogging's picture.
            batten.SetTo(tabs);
            Assert.False(tabs[0].IsVisible);
            Assert.True(tabs[1].IsVisible);
            Assert.Equal(batten.Nogging.ResourceImage, tabs[1].ImageResourceName);

            // Names follow group and index: group "Nogging" with index 1 becomes "Nogging II",
            // while the custom-named entry keeps "Mine".
            batten.SetTabNames(tabs, StructuralMaterialType.Wood);
            Assert.Equal("Nogging II", rows.DisplayName);
            Assert.Equal("Mine", named.DisplayName);
        }
    }
}
