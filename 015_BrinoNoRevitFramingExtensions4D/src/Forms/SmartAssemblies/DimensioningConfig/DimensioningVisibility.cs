using BrinoNo.Revit.WPFStyles.Base;
using System.ComponentModel;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// The faces of an element whose dimension lines are shown in a view.
    /// </summary>
    public class DimensioningVisibility : BindableBase
    {
        private bool _front = true;
        private bool _side;
        private bool _back;

        public bool Front { get => _front; set => SetProperty(ref _front, value); }

        public bool Side { get => _side; set => SetProperty(ref _side, value); }

        public bool Back { get => _back; set => SetProperty(ref _back, value); }

        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
