namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    /// <summary>
    /// How a configured section view is turned about its view direction; None when the view's
    /// own setting is left to decide.
    /// </summary>
    public enum ViewSectionRotation
    {
        None,
        NoRotate,
        Rotate90Clockwise,
        Rotate90CounterClockwise,
        Rotate180
    }
}
