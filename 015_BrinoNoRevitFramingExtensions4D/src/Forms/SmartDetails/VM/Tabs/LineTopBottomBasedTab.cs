/*
 * Sets the tag and the localized top/bottom-faces picture for a MouseMoveChangeImageTabBase tab;
 * unlike the numbered variants, it assigns no DisplayName.
 */
using Ac.Mui;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.WorkshopDrawings;
using System;
using System.Runtime.InteropServices;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class LineTopBottomBasedTab : MouseMoveChangeImageTabBase
    {
        public LineTopBottomBasedTab()
        {
            TAG = nameof(LineTopBottomBasedTab);
            // Only the file name goes through LocalizedFileNameProvider, so whatever name it
            // returns must exist as a resource in the assembly's Tabs image folder.
            TabInnerImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\" + LocalizedFileNameProvider.GetLocalizedFileName("LineBasedTopBottomFacesTree_Tab1_2D_X.png");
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
