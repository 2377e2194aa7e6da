namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Where the dimension lines of an assembly view are placed.
    /// </summary>
    public enum DimensionPositioningRules
    {
        TopLeftRule,
        NoRule
    }
}
