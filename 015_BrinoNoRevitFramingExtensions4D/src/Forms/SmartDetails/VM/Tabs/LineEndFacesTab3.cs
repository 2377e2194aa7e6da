/*
 * Sets up the third end-faces tab. The constructor sets a tag, a display name ending in 3 and the
 * shared end-faces image URI.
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
    public class LineEndFacesTab3 : MouseMoveChangeImageTabBase
    {

        #region Win32

        /// <summary>
        /// Binds GDI's DeleteObject, which releases a GDI handle and returns false if the handle is
        /// not valid.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);

        #endregion Win32



        public LineEndFacesTab3()
        {
            TAG = "LineEndFacesTab3";
            // The label comes from labelDetailPriority, with "Detail Priority" as the second
            // argument, followed by " 3", giving the third step of the priority sequence.
            DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";

            // The image file name is the same as in tabs 1, 2 and 4, passed through
            // LocalizedFileNameProvider.
            TabInnerImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component" + @"\Forms\SmartDetails\Resources\Images\Tabs\" + LocalizedFileNameProvider.GetLocalizedFileName("LineBasedEndFacesTree_Tab1_2D_X.png");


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
