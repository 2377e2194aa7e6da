using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.InsertElements
{
    /// <summary>
    /// The transaction a running tool keeps open for the tools it calls.
    /// </summary>
    public static class GlobalTransaction
    {
        public static Transaction Transaction { get; set; }

        /// <summary>
        /// Commits what the tool changed so far and goes on in the same transaction, started again.
        /// </summary>
        public static void CommitTransactionWallPlus()
        {
            if (Transaction != null && Transaction.GetStatus() == TransactionStatus.Started)
            {
                Transaction.Commit();
                Transaction.Start();
            }
        }
    }
}
