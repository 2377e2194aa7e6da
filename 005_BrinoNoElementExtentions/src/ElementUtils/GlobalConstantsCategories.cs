/*
 * Gives a fixed category id integer a name; Lines is its one member.
 */
namespace BrinoNo.ElementUtils
{
    public enum GlobalConstantsCategories
    {
        Lines = -2000051
    }
}
