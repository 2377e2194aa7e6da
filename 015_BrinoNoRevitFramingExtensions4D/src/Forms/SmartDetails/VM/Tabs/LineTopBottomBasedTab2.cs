/*
 * Priority 2 variant of the top/bottom-faces tab on MouseMoveChangeImageTabBase; the constructor
 * assigns the tag, a numbered localized caption and the image shared with its sibling tabs.
 */
using Ac.Mui;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.WorkshopDrawings;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class LineTopBottomBasedTab2 : MouseMoveChangeImageTabBase
    {
        public LineTopBottomBasedTab2()
        {
            TAG = nameof(LineTopBottomBasedTab2);
            // A localized label of "Detail Priority" becomes "Detail Priority 2"; the leading
            // space keeps the label and the number apart.
            DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";
            // Same picture as LineTopBottomBasedTab, 3 and 4, so these tabs differ only in tag and
            // caption.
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
