namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// Whether a chain of dimensions gets an overall dimension too, or only the overall one is
    /// placed.
    /// </summary>
    public enum AddTotalMeasurementMode
    {
        None,
        AddTotal,
        OnlyTotal
    }
}
