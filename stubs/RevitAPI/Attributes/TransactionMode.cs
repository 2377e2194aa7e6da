// Stand-in for Revit's Autodesk.Revit.Attributes.TransactionMode: how Revit wraps an external command in transactions.
namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Automatic = 0,
        Manual = 1,
        ReadOnly = 2,
    }
}
