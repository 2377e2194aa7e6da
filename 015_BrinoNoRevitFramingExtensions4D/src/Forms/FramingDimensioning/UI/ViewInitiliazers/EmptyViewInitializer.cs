using System.Windows;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewInitiliazers
{
    /// <summary>
    /// Leaves the window as its XAML makes it.
    /// </summary>
    public class EmptyViewInitializer : IViewInitializer
    {
        public void InitializeView(Window view)
        {
        }
    }
}
