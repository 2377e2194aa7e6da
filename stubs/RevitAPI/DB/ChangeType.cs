// Stand-in for Revit's Autodesk.Revit.DB.ChangeType: which kind of element change triggers an updater.
namespace Autodesk.Revit.DB
{
    public class ChangeType
    {
        internal ChangeType(string kind) { Kind = kind; }

        internal string Kind { get; }
    }
}
