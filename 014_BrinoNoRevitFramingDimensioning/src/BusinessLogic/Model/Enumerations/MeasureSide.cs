namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// The side of the element the dimension line is placed on.
    /// </summary>
    public enum MeasureSide
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
