namespace BrinoNo.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// The layer of a frame host a view or frame belongs to; INVALID when it belongs to none.
    /// </summary>
    public enum FrameLayerType
    {
        INVALID = -1
    }
}
