/*
 * Configures a MouseMoveChangeImageTabBase tab for detail priority 3 of the side-faces tree; the
 * constructor fills in the tag, the localized caption and a pack URI to a localized picture, and
 * nothing else runs at creation.
 */
using Ac.Mui;
using BrinoNo.Revit.FramingExtensions4D.Classes;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.WorkshopDrawings;
using System;
using System.Text;
using System.Windows.Forms;
using System.Windows;
using System.Runtime.InteropServices;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class LineSideFacesTab3 : MouseMoveChangeImageTabBase
    {
        public LineSideFacesTab3()
        {
            TAG = nameof(LineSideFacesTab3);
            // The looked-up label gets " 3" appended, so a lookup returning "Detail Priority"
            // gives the caption "Detail Priority 3".
            DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";
            // Uses the same image file as LineSideFacesTab4, so only the caption tells the two
            // tabs apart.
            TabInnerImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\" + LocalizedFileNameProvider.GetLocalizedFileName("LineBasedSideFacesTree_Tab1_2D_X.png");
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
