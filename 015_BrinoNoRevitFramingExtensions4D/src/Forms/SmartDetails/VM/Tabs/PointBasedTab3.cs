/*
 * Priority 3 tab for point-based elements, configured in its constructor with a tag, a localized
 * numbered caption and the shared localized point-faces image URI.
 */
using Ac.Mui;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.WorkshopDrawings;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointBasedTab3 : MouseMoveChangeImageTabBase
    {
        public PointBasedTab3()
        {
            // The tag follows the class name through nameof, as in the other numbered tabs.
            TAG = nameof(PointBasedTab3);
            // Builds "Detail Priority 3" when the localized label is "Detail Priority"; the space
            // and digit are appended outside the lookup.
            DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";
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
