/*
 * Priority 3 variant of the top/bottom-faces tab, set up entirely in its constructor with a
 * class-name tag, a numbered localized caption and the shared localized image URI.
 */
using Ac.Mui;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.WorkshopDrawings;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class LineTopBottomBasedTab3 : MouseMoveChangeImageTabBase
    {
        public LineTopBottomBasedTab3()
        {
            TAG = nameof(LineTopBottomBasedTab3);
            // The caption ends in " 3", for example "Detail Priority 3" when the lookup yields
            // "Detail Priority".
            DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";
            // The pack URI addresses a resource compiled into the add-in assembly, so the
            // localized file must be built into it rather than loaded from disk.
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
