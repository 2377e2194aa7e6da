using BrinoNo.Common.Model;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// The text written beside a dimension: the value of the parameter chosen.
    /// </summary>
    public class TextNoteTextWrapper : BindableBase
    {
        private DisplayModel _parameter;

        public DisplayModel Parameter { get => _parameter; set => SetProperty(ref _parameter, value); }
    }
}
