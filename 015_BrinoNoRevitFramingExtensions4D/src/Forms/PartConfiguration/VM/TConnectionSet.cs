/*
 * Wraps a CornerConnectionSettings for a T connection and relabels its two layer settings with
 * T-connection captions and image keys.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using BrinoNo.Revit.FramingExtensions4D.Framing.Wall;
using Autodesk.Revit.DB;
using Ac.Revit.FramingIntegration;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
	public class TConnectionSet
	{
        private CornerConnectionSettings settings = new CornerConnectionSettings();
        public TConnectionSet()
        {
        }

        public CornerConnectionSettings Settings { 
            get { return settings; }
            set { settings = value; } 
        }

        /// <summary>
        /// The base call runs first, so the caption and image assignments after it override
        /// whatever it set for the two layers. A null Settings makes this method throw.
        /// </summary>
        public void InitDisplayAttributes()
        {
            Settings.InitDisplayAttributes(false);
            Settings.LConnectionFirstLayerSettings.DisplayName = Ac.Mui.Localization.GetString("globalCaptionTConnectedWall");
            Settings.LConnectionSecondLayerSettings.DisplayName = Ac.Mui.Localization.GetString("globalCaptionTConnectedWallSecondLayer");
            Settings.LConnectionFirstLayerSettings.DisplayImage = "T1";
            Settings.LConnectionSecondLayerSettings.DisplayImage = "T2";
        }
    }
}
