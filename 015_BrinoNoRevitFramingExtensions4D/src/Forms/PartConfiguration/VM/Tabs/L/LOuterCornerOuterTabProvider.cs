/*
 * Sets up the L-connection tab for outer sheathing at an outer corner, with images in the
 * Outer-Corner-Outer-Sheating folder and base name LConnectionTree_Tab3. SetDefaultImages runs
 * after both are assigned so the 2D and 3D default paths use them.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using Ac.Mui;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
	public class LOuterCornerOuterTabProvider : MouseMoveChangeImageTabBase
	{
		public LOuterCornerOuterTabProvider() 
        {
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionOuterOutterSheating");
			BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\L\\Outer-Corner-Outer-Sheating\\";
			BaseImageName = "LConnectionTree_Tab3";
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
