/*
 * Defines two display group kinds, stored as integers 0 and 1.
 */
namespace BrinoNo.BimCore.Enumerations
{
    public enum DisplayGroupType
    {
        Grouping = 0,
        Column = 1
    }
}
