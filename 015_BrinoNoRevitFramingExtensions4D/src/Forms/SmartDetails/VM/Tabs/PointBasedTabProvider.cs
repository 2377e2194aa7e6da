/*
 * Sets up the main point-based MouseMoveChangeImageTabBase tab: a literal tag and the localized
 * point top/bottom-faces picture, with no DisplayName assigned here.
 */
using Ac.Mui;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.WorkshopDrawings;
using System;
using System.Runtime.InteropServices;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointBasedTabProvider : MouseMoveChangeImageTabBase
    {
        public PointBasedTabProvider()
        {
            // The tag is the literal "PointBased", not the class name used by the numbered tabs,
            // so any lookup by TAG needs this exact string.
            TAG = "PointBased";
            TabInnerImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\" + LocalizedFileNameProvider.GetLocalizedFileName("PointTopBottomFacesTree_Tab1_2D_X.png");
        }

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
            try
            {

            }
            catch { }

        }
    }
}
