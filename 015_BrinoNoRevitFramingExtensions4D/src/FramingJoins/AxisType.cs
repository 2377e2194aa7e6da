namespace BrinoNo.Revit.FramingExtensions4D.FramingJoins
{
    /// <summary>
    /// The axis a framing join configuration item counts along.
    /// </summary>
    public enum AxisType
    {
    }
}
