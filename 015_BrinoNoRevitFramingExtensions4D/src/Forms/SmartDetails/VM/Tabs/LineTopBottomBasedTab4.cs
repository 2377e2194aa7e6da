/*
 * Priority 4 variant of the top/bottom-faces tab; its constructor sets the tag, a numbered
 * localized caption and the same image as the other top/bottom-faces tabs.
 */
using Ac.Mui;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.WorkshopDrawings;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class LineTopBottomBasedTab4 : MouseMoveChangeImageTabBase
    {
        public LineTopBottomBasedTab4()
        {
            TAG = nameof(LineTopBottomBasedTab4);
            // The suffix " 4" is appended after localization, so translated labels keep the same
            // numbering, for example "Detail Priority 4".
            DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
            // Only the name passed to LocalizedFileNameProvider varies between tab families; the
            // folder part of the URI is the same for all of them.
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
