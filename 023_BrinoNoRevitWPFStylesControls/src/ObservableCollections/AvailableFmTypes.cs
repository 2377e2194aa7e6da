namespace BrinoNo.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// The member types a default framing setting may choose from.
    /// </summary>
    public class AvailableFmTypes
    {
    }
}
