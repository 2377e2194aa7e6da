namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails
{
    /// <summary>
    /// The insert-details command whose dialog shows the configuration group choice.
    /// </summary>
    public class InsertDetailsCommand
    {
    }
}
