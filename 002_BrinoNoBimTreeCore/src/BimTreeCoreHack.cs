/*
 * Declares an empty public class with no members or behavior.
 */
namespace BrinoNo.BimTreeCore
{
    public class BimTreeCoreHack
    {
    }
}
