// Stand-in for Revit's Autodesk.Revit.DB.FamilyInstanceReferenceType: the named reference planes of a family instance.
namespace Autodesk.Revit.DB
{
    public enum FamilyInstanceReferenceType
    {
        Left = 0,
        CenterLeftRight = 1,
        Right = 2,
        Front = 3,
        CenterFrontBack = 4,
        Back = 5,
        Bottom = 6,
        Top = 8,
        WeakReference = 11
    }
}
