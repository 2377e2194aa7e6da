/*
 * Marker interface for insertion validators; it declares no members.
 */
namespace BrinoNo.Revit.InsertExtensions.Insertion.Validators
{
    public interface IInsertionValidator
    {
    }
}
