using System;
using System.Windows.Forms;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    /// <summary>
    /// A native window handle usable as the owner of a WinForms dialog.
    /// </summary>
    public class WindowHandle : IWin32Window
    {
        public WindowHandle(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
