/*
 * Sets up the fourth vertical side-faces tab. The constructor sets a tag, a display name ending in
 * 4 and the vertical side-faces image URI.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using System.ComponentModel;
using System.Windows;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using Ac.Mui;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class LineVerticalSideFacesTab4 : MouseMoveChangeImageTabBase
    {

        #region Win32

        /// <summary>
        /// Binds GDI's DeleteObject, which releases a GDI handle and returns false if the handle is
        /// not valid.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);

        #endregion Win32



        public LineVerticalSideFacesTab4()
        {
            TAG = "LineVerticalSideFacesTab4";
            // Builds the label from the labelDetailPriority string, with "Detail Priority" as the
            // second argument, followed by " 4", the highest number among the vertical tabs.
            DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";

            // Uses the same vertical side-faces image as the other vertical tabs, resolved through
            // LocalizedFileNameProvider.
            TabInnerImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component" + @"\Forms\SmartDetails\Resources\Images\Tabs\" + LocalizedFileNameProvider.GetLocalizedFileName("LineBasedVerticalSideFaces_Tab1_2D_X.png");


        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
            try
            {

            }
            catch
            {
                // ignored
            }
        }
    }
}
