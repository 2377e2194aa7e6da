using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI
{
    /// <summary>
    /// An object that tells its views of changes.
    /// </summary>
    public class ObservableObject : BindableBase
    {
    }
}
