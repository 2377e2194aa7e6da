// Stand-in for Revit's Autodesk.Revit.DB.ExtensibleStorage.AccessLevel: who may read or write a schema's data.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel
    {
        Public = 1,
        Vendor = 2,
        Application = 3
    }
}
