using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// A smart view configuration: the settings of the view it made, or null for a view it does not
    /// describe.
    /// </summary>
    public interface IViewConfig
    {
        IViewConfigItem GetIViewParameters(View view);
    }
}
