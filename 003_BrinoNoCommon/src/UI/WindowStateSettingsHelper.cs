using System.Windows;

namespace BrinoNo.Common.UI
{
    public static class WindowStateSettingsHelper
    {
        /// <summary>
        /// Opens the window with its top left corner at the mouse pointer.
        /// </summary>
        public static void SetFormLocationByMouse(Window window)
        {
            System.Drawing.Point mouse = System.Windows.Forms.Control.MousePosition;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = mouse.X;
            window.Top = mouse.Y;
        }

        /// <summary>
        /// Keeps the window's place and size in the settings file.
        /// </summary>
        public static void SetWindowStatePersister(string fileName, Window window)
        {
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(window, fileName, true);
        }
    }
}
