// Stand-in for Revit's Autodesk.Revit.DB.IFailuresPreprocessor: called with the failures of a transaction before it ends.
namespace Autodesk.Revit.DB
{
    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }
}
