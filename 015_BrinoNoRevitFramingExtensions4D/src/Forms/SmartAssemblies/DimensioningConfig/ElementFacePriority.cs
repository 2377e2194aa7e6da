using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// A face of the main element in the order it is dimensioned, and whether it is.
    /// </summary>
    public class ElementFacePriority : BindableBase
    {
        private bool _isDimensioned;

        public string Face { get; set; }

        public bool IsDimensioned { get => _isDimensioned; set => SetProperty(ref _isDimensioned, value); }
    }
}
