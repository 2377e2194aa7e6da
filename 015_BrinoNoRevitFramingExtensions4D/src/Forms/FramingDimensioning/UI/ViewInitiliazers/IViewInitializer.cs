using System.Windows;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewInitiliazers
{
    /// <summary>
    /// Prepares a dimensioning window before its view model is bound.
    /// </summary>
    public interface IViewInitializer
    {
        void InitializeView(Window view);
    }
}
