namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// A side along the view's up direction.
    /// </summary>
    public enum VerticalDirection
    {
        Top,
        Bottom
    }
}
