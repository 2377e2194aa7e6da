/*
 * Sets up the priority 4 counterpart of LineSideFacesTab3 on MouseMoveChangeImageTabBase, giving
 * it a tag, a localized caption and a localized image URI when it is constructed.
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
    public class LineSideFacesTab4 : MouseMoveChangeImageTabBase
    {
        public LineSideFacesTab4()
        {
            // nameof keeps the tag equal to the class name, even if the class is renamed.
            TAG = nameof(LineSideFacesTab4);
            DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
            TabInnerImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\" + LocalizedFileNameProvider.GetLocalizedFileName("LineBasedSideFacesTree_Tab1_2D_X.png");
        }

        /// <summary>
        /// Imports the Win32 GDI DeleteObject call, which frees a GDI handle such as a bitmap and
        /// returns false when the handle is not valid.
        /// </summary>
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
