namespace BrinoNo.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
    /// <summary>
    /// One row of a validation report: an element found not fit for framing.
    /// </summary>
    public interface IValidationResultBase
    {
    }
}
