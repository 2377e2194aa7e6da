// Stand-in for Revit's Autodesk.Revit.Exceptions.ArgumentException: an argument the API does not accept.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentException : ApplicationException
    {
        public ArgumentException() { }
        public ArgumentException(string message, string paramName) : base(message) { ParamName = paramName; }

        public string ParamName { get; }
    }
}
