namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The end of the wall the horizontal sheets are laid from.
    /// </summary>
    public enum HorizontalSheathingDirection
    {
        FromStart
    }
}
