using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.Utilities
{
    public static class SubTransactionUtilities
    {
        /// <summary>
        /// Rolls the sub-transaction back when it is still open; false when there was nothing to
        /// undo.
        /// </summary>
        public static bool RollBack(SubTransaction subTransaction)
        {
            if (subTransaction == null || subTransaction.GetStatus() != TransactionStatus.Started)
                return false;
            subTransaction.RollBack();
            return true;
        }
    }
}
