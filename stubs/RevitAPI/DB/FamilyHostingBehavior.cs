// Stand-in for Revit's Autodesk.Revit.DB.FamilyHostingBehavior: what the instances of a family are hosted by.
namespace Autodesk.Revit.DB
{
    public enum FamilyHostingBehavior
    {
        None = 0,
        Wall = 1,
        Floor = 2,
        Ceiling = 3,
        Roof = 4,
        Face = 5
    }
}
