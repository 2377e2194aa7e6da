namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// Where the nearest element that a dimension runs to is searched for.
    /// </summary>
    public enum SearchForNearestDirection
    {
        Left,
        Right,
        Up,
        Down
    }
}
