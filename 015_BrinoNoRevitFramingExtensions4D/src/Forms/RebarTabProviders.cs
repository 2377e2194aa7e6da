using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;

namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class RebarParallelAndPerpendicularTabProvider : TreeViewTabProviderBase
    {
        public RebarParallelAndPerpendicularTabProvider()
        {
            TAG = "DimRebarsParallelAndPerpendicular";
            DisplayName = "Parallel and Perpendicular to View";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" + TAG + "Side.png";
            TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + TAG + ".png";
        }
    }

    public class RebarDimRulesTabProvider : TreeViewTabProviderBase
    {
        public RebarDimRulesTabProvider()
        {
            TAG = "DimRebarsDimensioningRules";
            DisplayName = "Dimensioning Rules";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" + TAG + "Side.png";
            TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + TAG + ".png";
        }
    }

    public class RebarParallelBarSetsInViewTabProvider : TreeViewTabProviderBase
    {
        public RebarParallelBarSetsInViewTabProvider()
        {
            TAG = "DimRebarsParallelBarSetsInView";
            DisplayName = "Parallel Bar Sets in View";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" + TAG + "Side.png";
            TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + TAG + ".png";
        }
    }

    public class RebarSingleBarInViewTabProvider : TreeViewTabProviderBase
    {
        public RebarSingleBarInViewTabProvider()
        {
            TAG = "DimRebarsSingleBarInView";
            DisplayName = "Single Bar in View";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" + TAG + "Side.png";
            TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + TAG + ".png";
        }
    }
}
