// Stand-in for Revit's Autodesk.Revit.DB.CopyPasteOptions: how elements are copied between documents (the defaults only).
namespace Autodesk.Revit.DB
{
    public class CopyPasteOptions
    {
    }
}
