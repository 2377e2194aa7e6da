// Stand-in for Revit's Autodesk.Revit.DB.FailureResolutionType: the ways a failure can be resolved.
namespace Autodesk.Revit.DB
{
    public enum FailureResolutionType
    {
        Invalid = -1,
        Default = 0,
        DeleteElements = 2,
    }
}
