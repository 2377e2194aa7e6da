// Stand-in for Revit's Autodesk.Revit.DB.FailureSeverity: how serious a failure of a transaction is.
namespace Autodesk.Revit.DB
{
    public enum FailureSeverity
    {
        None = 0,
        Warning = 1,
        Error = 2,
    }
}
