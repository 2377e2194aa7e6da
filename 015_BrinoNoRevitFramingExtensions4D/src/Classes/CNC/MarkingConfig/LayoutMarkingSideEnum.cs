namespace BrinoNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// The side of a frame its layout marks are printed on.
    /// </summary>
    public enum LayoutMarkingSideEnum
    {
        Outer,
        Inner
    }
}
