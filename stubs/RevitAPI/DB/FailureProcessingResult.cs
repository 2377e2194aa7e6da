// Stand-in for Revit's Autodesk.Revit.DB.FailureProcessingResult: what a failures preprocessor tells Revit to do next.
namespace Autodesk.Revit.DB
{
    public enum FailureProcessingResult
    {
        Continue = 0,
        ProceedWithRollBack = 1,
        ProceedWithCommit = 2,
    }
}
