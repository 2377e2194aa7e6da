/*
 * Tabs of the rebar dimensioning tree, each with a fixed TAG and an English caption. The base
 * class builds both tab pictures from the TAG, so a new tab only needs images named after its TAG.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;

namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// A rebar tab whose pictures are named by its TAG.
    /// </summary>
    public class RebarTabProviderBase : TreeViewTabProviderBase
    {
        public RebarTabProviderBase(string tag, string displayName)
        {
            TAG = tag;
            DisplayName = displayName;
            // The outer picture is a pack URI into this assembly, the inner one a relative path;
            // for TAG "DimRebarsSingleBarInView" they end in "DimRebarsSingleBarInViewSide.png"
            // and "DimRebarsSingleBarInView.png".
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" + TAG + "Side.png";
            TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + TAG + ".png";
        }
    }

    public class RebarParallelAndPerpendicularTabProvider : RebarTabProviderBase
    {
        /// <summary>
        /// The caption is a literal string, so it is not localized the way the part configuration
        /// captions are.
        /// </summary>
        public RebarParallelAndPerpendicularTabProvider() : base("DimRebarsParallelAndPerpendicular", "Parallel and Perpendicular to View")
        {
        }
    }

    public class RebarDimRulesTabProvider : RebarTabProviderBase
    {
        public RebarDimRulesTabProvider() : base("DimRebarsDimensioningRules", "Dimensioning Rules")
        {
        }
    }

    public class RebarParallelBarSetsInViewTabProvider : RebarTabProviderBase
    {
        public RebarParallelBarSetsInViewTabProvider() : base("DimRebarsParallelBarSetsInView", "Parallel Bar Sets in View")
        {
        }
    }

    public class RebarSingleBarInViewTabProvider : RebarTabProviderBase
    {
        public RebarSingleBarInViewTabProvider() : base("DimRebarsSingleBarInView", "Single Bar in View")
        {
        }
    }
}
