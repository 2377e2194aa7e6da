using System.Linq;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using Xunit;

namespace BrinoNo.Tests
{
    public class FramingSettingsTreesTests
    {
        private static TreeViewTabProviderBase Tab(TreeWindowVM tree, string tag)
        {
            return tree.TreeNodes.SelectMany(x => x.TabsProvider).OfType<TreeViewTabProviderBase>().First(x => x.TAG == tag);
        }

        [Fact]
        public void SmartAssembliesTreeShowsTheSettingsAndFollowsTheirChanges()
        {
            var sas = new SmartAssembliesSettingsVM { HideOldUiOptions = true, CutIsOpeningIfBiggerThen = 5 };
            var tree = new SmartAssembliesTreeWindowVM(sas);

            Assert.Equal(new[] { "MainElementGeometry", "HostedNestedDetails", "HostedNestedMasses", "SmartDimensions", "Rebar", "DimPriority", "DimPriority" },
                tree.TreeNodes.Select(x => x.Tag));
            Assert.Equal(new[] { true, false, false, true, false, true, true }, tree.TreeNodes.Select(x => x.IsVisible));
            Assert.Equal(20, tree.TreeNodes.Sum(x => x.TabsProvider.Count));
            Assert.Equal("..\\Resources\\Images\\SM\\Tabs\\OpeningsTLDO.png", Tab(tree, "Openings").TabInnerImage);
            Assert.Equal("..\\Resources\\Images\\SM\\Tabs\\CommonDimensioningF.png", Tab(tree, "CommonDimensioningInView").TabInnerImage);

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
            Assert.EndsWith("\\SM\\TabSide\\DimensionPrioritySideOO.png", Tab(tree, "DimensioningPriority").TabOutterImage);
            Assert.Equal("..\\Resources\\Images\\SM\\Tabs\\NotePositioningL.png", Tab(tree, "NotesPositioning").TabInnerImage);
        }
    }
}
