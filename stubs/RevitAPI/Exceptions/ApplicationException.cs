// Stand-in for Revit's Autodesk.Revit.Exceptions.ApplicationException: the base of the API's own exceptions.
namespace Autodesk.Revit.Exceptions
{
    public class ApplicationException : System.ApplicationException
    {
        public ApplicationException() { }
        public ApplicationException(string message) : base(message) { }
    }
}
