namespace BrinoNo.Revit.FramingExtensions4D.FramingJoins
{
    /// <summary>
    /// The kind of a framing join configuration item.
    /// </summary>
    public enum ConfigType
    {
    }
}
