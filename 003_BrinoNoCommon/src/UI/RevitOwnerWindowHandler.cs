using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace BrinoNo.Common.UI
{
    public static class RevitOwnerWindowHandler
    {
        /// <summary>
        /// Makes Revit's main window the owner, so the window stays in front of it.
        /// </summary>
        public static void SetOwner(Window window)
        {
            new WindowInteropHelper(window).Owner = Process.GetCurrentProcess().MainWindowHandle;
        }
    }
}
