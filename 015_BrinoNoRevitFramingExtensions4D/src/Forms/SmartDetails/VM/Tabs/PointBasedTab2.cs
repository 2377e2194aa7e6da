/*
 * Priority 2 tab for point-based elements on MouseMoveChangeImageTabBase; the constructor assigns
 * a class-name tag, a numbered localized caption and the point top/bottom-faces picture.
 */
using Ac.Mui;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.WorkshopDrawings;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointBasedTab2 : MouseMoveChangeImageTabBase
    {
        public PointBasedTab2()
        {
            TAG = nameof(PointBasedTab2);
            // A lookup result of "Detail Priority" gives "Detail Priority 2"; the number is not
            // part of the localized text.
            DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";
            // Shares its image with PointBasedTab3, PointBasedTab4 and PointBasedTabProvider.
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
