/*
 * Priority 4 tab for point-based elements; its constructor sets the tag, a numbered localized
 * caption and the same point-faces image used by the other point-based tabs.
 */
using Ac.Mui;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.WorkshopDrawings;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointBasedTab4 : MouseMoveChangeImageTabBase
    {
        public PointBasedTab4()
        {
            TAG = nameof(PointBasedTab4);
            // A localized label of "Detail Priority" produces "Detail Priority 4", matching the
            // pattern of priorities 2 and 3.
            DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
            // The localized file name is joined straight onto the folder path, with no separator
            // added.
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
