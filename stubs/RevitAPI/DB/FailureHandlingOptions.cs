// Stand-in for Revit's Autodesk.Revit.DB.FailureHandlingOptions: how a transaction treats the failures posted while it ends.
namespace Autodesk.Revit.DB
{
    public class FailureHandlingOptions
    {
        internal FailureHandlingOptions() { }

        internal IFailuresPreprocessor Preprocessor { get; private set; }

        public bool ClearAfterRollback { get; private set; }

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            Preprocessor = preprocessor;
            return this;
        }

        public FailureHandlingOptions SetClearAfterRollback(bool clear)
        {
            ClearAfterRollback = clear;
            return this;
        }

        internal FailureHandlingOptions Clone() =>
            new FailureHandlingOptions { Preprocessor = Preprocessor, ClearAfterRollback = ClearAfterRollback };
    }
}
