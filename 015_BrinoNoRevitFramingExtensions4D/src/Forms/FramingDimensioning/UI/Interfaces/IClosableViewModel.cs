using System;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Interfaces
{
    /// <summary>
    /// A view model that closes its window with a dialog result.
    /// </summary>
    public interface IClosableViewModel
    {
        event Action<bool> Close;
    }
}
