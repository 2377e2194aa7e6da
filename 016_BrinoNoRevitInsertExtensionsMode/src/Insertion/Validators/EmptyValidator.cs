namespace BrinoNo.Revit.InsertExtensions.Insertion.Validators
{
    /// <summary>
    /// Lets every insertion pass.
    /// </summary>
    public class EmptyValidator : IInsertionValidator
    {
    }
}
