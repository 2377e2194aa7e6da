// Stand-in for Revit's Autodesk.Revit.Exceptions.OperationCanceledException: the user cancelled an operation (e.g. Esc during a pick).
namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException() : base("The user aborted the pick operation.") { }
    }
}
