// Stand-in for Revit's Autodesk.Revit.DB.ArrayAnchorMember: whether an array's step runs to the second member or to the last.
namespace Autodesk.Revit.DB
{
    public enum ArrayAnchorMember
    {
        Second = 0,
        Last = 1,
    }
}
