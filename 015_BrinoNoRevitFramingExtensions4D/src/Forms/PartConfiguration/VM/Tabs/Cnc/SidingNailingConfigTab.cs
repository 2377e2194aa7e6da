/*
 * Defines the CNC siding nailing tab as a tree-view tab that can add and remove entries. It
 * forwards weak-action add and remove callbacks to its base and shows one fixed inner image
 * instead of a hover image set.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.WPFStyles.EventsHandlers.WeakAction;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class SidingNailingConfigTab : TreeViewTabProviderWithAddRemove
    {

        /// <summary>
        /// Both WeakAction callbacks go straight to TreeViewTabProviderWithAddRemove. TabInnerImage
        /// is one full png pack URI, and no SetDefaultImages call is made.
        /// </summary>
        public SidingNailingConfigTab(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction) : base(addTabAction, removeTabAction)
        {
            this.TAG = "SidingNailingConfigTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSidingNailingConfig","Siding Nailing");
            TabInnerImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\SidingNailing_Tab_2D.png";

        }



        


        public void RefreshTabImages(AdvancedConfigVM settings)
        {
            try
            {




            }
            catch { }
        }


    }
}
