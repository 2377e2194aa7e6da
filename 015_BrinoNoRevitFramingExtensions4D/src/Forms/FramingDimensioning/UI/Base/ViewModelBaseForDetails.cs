using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Interfaces;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base
{
    /// <summary>
    /// Base of the dimensioning windows' view models: CloseView raises Close with the dialog
    /// result.
    /// </summary>
    public class ViewModelBaseForDetails : ViewModelBase, IClosableViewModel
    {
    }
}
