/*
 * Marker interface with no members for place-on-host-side validators.
 */
namespace BrinoNo.Revit.InsertExtensions.Intersections.Validators
{
    public interface IPlaceOnHostSideValidator
    {
    }
}
