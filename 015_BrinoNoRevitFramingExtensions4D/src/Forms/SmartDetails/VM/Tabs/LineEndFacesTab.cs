/*
 * Sets up a tab view model on MouseMoveChangeImageTabBase whose constructor fixes its tag and the
 * pack URI of its inner image.
 */
using System;
using System.Runtime.InteropServices;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using System.Windows;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class LineEndFacesTab : MouseMoveChangeImageTabBase
    {

        #region Win32

        /// <summary>
        /// Binds the GDI DeleteObject function, which frees a GDI handle such as a bitmap.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);

        #endregion Win32



        public LineEndFacesTab()
        {
            TAG = "LineEndFacesTab";

            // Joins the assembly's component root, a backslash-separated image folder and whatever
            // LocalizedFileNameProvider returns for the end-faces file name. DisplayName is not
            // set here.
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
