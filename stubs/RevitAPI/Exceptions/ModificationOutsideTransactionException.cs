// Stand-in for Revit's Autodesk.Revit.Exceptions.ModificationOutsideTransactionException: a model change without an open transaction.
namespace Autodesk.Revit.Exceptions
{
    public class ModificationOutsideTransactionException : InvalidOperationException
    {
        public ModificationOutsideTransactionException()
            : base("Attempt to modify the model outside of transaction.") { }
    }
}
