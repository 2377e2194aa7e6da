// Stand-in for Revit's Autodesk.Revit.DB.FailuresAccessor: the failures posted in a transaction, handed to its failures preprocessor.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> _messages;

        internal FailuresAccessor(Document document, IEnumerable<FailureMessageAccessor> messages)
        {
            Document = document;
            _messages = messages.ToList();
        }

        public Document Document { get; }

        public IList<FailureMessageAccessor> GetFailureMessages() => _messages.ToList();

        public void DeleteWarning(FailureMessageAccessor failure)
        {
            if (failure.Severity == FailureSeverity.Warning) _messages.Remove(failure);
        }

        /// <summary>
        /// Takes the failure's default resolution: the failure is gone from the transaction.
        /// </summary>
        public void ResolveFailure(FailureMessageAccessor failure) => _messages.Remove(failure);

        public FailureSeverity GetSeverity() => _messages.Count == 0 ? FailureSeverity.None : _messages.Max(m => m.Severity);

        public string GetTransactionName() => Document?.ActiveTransactionName;
    }
}
