namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Where a beam stands against its location line, up and down.
    /// </summary>
    public enum BeamZJustification
    {
        Top,
        Center,
        Origin
    }
}
