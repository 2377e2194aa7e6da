// Stand-in for Revit's Autodesk.Revit.DB.LeaderEndCondition: whether a tag's leader stays attached to its element.
namespace Autodesk.Revit.DB
{
    public enum LeaderEndCondition
    {
        Attached,
        Free
    }
}
