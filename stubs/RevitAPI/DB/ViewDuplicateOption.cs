// Stand-in for Revit's Autodesk.Revit.DB.ViewDuplicateOption: what a duplicated view takes over from its original.
namespace Autodesk.Revit.DB
{
    public enum ViewDuplicateOption
    {
        Duplicate = 0,
        AsDependent = 1,
        WithDetailing = 2,
    }
}
