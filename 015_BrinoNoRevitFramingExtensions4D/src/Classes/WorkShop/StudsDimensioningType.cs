namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// From which side the studs of a frame are dimensioned.
    /// </summary>
    public enum StudsDimensioningType
    {
        OnRightSide,
        OnLeftSide
    }
}
