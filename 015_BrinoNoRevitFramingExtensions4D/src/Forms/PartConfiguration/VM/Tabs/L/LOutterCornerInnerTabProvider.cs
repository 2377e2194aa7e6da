/*
 * Sets up the L-connection tab for inner sheathing at an outer corner, using the
 * Outer-Corner-Inner-Sheating image folder and base name LConnectionTree_Tab1. These values must
 * be in place before SetDefaultImages, which appends _2D.png and _3D.png to the folder and base
 * name to form the tab's default images.
 */
using BrinoNo.CommonControls.Forms.TreeView;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using System.Xml.Serialization;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    public class LOutterCornerInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public LOutterCornerInnerTabProvider() 
        {
            TAG = "PartConnectionSettingsTab";
			DisplayName = Ac.Mui.Localization.GetString("globalCaptionOuterInnerSheating");
			BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\L\\Outer-Corner-Inner-Sheating\\";
			BaseImageName = "LConnectionTree_Tab1";
			SetDefaultImages();
		}
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
            try
            {
            }
            catch { }
        }

    }
}
