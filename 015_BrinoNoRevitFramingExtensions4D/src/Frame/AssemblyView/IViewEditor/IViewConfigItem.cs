using BrinoNo.Revit.FramingExtensions4D.Frame.Layers;

namespace BrinoNo.Revit.FramingExtensions4D.Frame.AssemblyView.IViewEditor
{
    /// <summary>
    /// The settings of one configured view that are kept on the view it made.
    /// </summary>
    public interface IViewConfigItem : Classes.WorkShop.IViewConfigItem
    {
        FrameLayerType LayerType { get; }
    }
}
