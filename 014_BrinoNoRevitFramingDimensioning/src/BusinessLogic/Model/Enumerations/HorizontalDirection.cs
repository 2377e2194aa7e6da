namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// A side along the view's right direction.
    /// </summary>
    public enum HorizontalDirection
    {
        Left,
        Right
    }
}
