using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.Utilities
{
    public static class FailureHandlingUtilities
    {
        /// <summary>
        /// Hands the failures of the transaction to the preprocessor instead of the user.
        /// </summary>
        public static void SetFailureHandling(ref Transaction transaction, IFailuresPreprocessor preprocessor)
        {
            FailureHandlingOptions options = transaction.GetFailureHandlingOptions();
            options.SetFailuresPreprocessor(preprocessor);
            options.SetClearAfterRollback(true);
            transaction.SetFailureHandlingOptions(options);
        }
    }
}
