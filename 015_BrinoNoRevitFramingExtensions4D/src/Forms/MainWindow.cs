using System.Windows;

namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The main window of the framing configuration tools.
    /// </summary>
    public class MainWindow : Window
    {
    }
}
