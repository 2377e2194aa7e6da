/*
 * Captures the active UI document and its document when the object is built, and holds at most one
 * open transaction group, one transaction and one sub-transaction on that document, each in its
 * own field. A Start method returns false when there is no document or its kind of scope is
 * already held. A Commit method clears its field before it checks the status, so after any commit
 * attempt a new scope of that kind can be started. A sub-transaction needs the document to be
 * modifiable, so it only starts inside an open transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.ElementExtentions
{
    /// <summary>
    /// The active document of a session with the transaction, sub-transaction and group that a
    /// command opens on it, and the documents linked into it.
    /// </summary>
    public class DocumentContainer
    {
        private Transaction _transaction;
        private SubTransaction _subTransaction;
        private TransactionGroup _transactionGroup;

        public DocumentContainer(UIApplication uiApp) : this(uiApp, false) { }

        /// <summary>
        /// readLinkedDocuments also lists the linked documents in AllDocumentsInfo.
        /// </summary>
        public DocumentContainer(UIApplication uiApp, bool readLinkedDocuments)
        {
            // With no active document, UiDoc and Doc stay null. The members below check Doc before
            // using it.
            UiApp = uiApp ?? throw new ArgumentNullException(nameof(uiApp));
            UiDoc = uiApp.ActiveUIDocument;
            Doc = UiDoc?.Document;
            CurrentProjectDocumentInfos = new List<DocumentInfo>();
            // The current document is listed first, so AllDocumentsInfo begins with it.
            if (Doc != null) CurrentProjectDocumentInfos.Add(new DocumentInfo(Doc));
            LinkedDocumentsInfo = readLinkedDocuments && Doc != null
                ? DocumentInfo.GetLinkedDocumentsInformation(Doc)
                : new List<DocumentInfo>();
        }

        public UIApplication UiApp { get; }
        public UIDocument UiDoc { get; }
        /// <summary>
        /// This reads the application on each call, so it can differ from UiDoc, which was captured
        /// at construction.
        /// </summary>
        public UIDocument ActiveUiDocument => UiApp.ActiveUIDocument;
        public Document Doc { get; }
        /// <summary>
        /// Falls back to METRIC when there is no document.
        /// </summary>
        public DisplayUnit DisplayUnitSystem => Doc?.DisplayUnitSystem ?? DisplayUnit.METRIC;
        public List<DocumentInfo> CurrentProjectDocumentInfos { get; }
        public List<DocumentInfo> LinkedDocumentsInfo { get; }
        /// <summary>
        /// Each call builds a new list.
        /// </summary>
        public List<DocumentInfo> AllDocumentsInfo => CurrentProjectDocumentInfos.Concat(LinkedDocumentsInfo).ToList();
        public List<Document> LinkedDocuments => LinkedDocumentsInfo.Select(x => x.Doc).ToList();

        public void RegenerateDocument()
        {
            // Regeneration only happens while the document is modifiable, that is, inside an open
            // transaction. Otherwise the call does nothing.
            if (Doc != null && Doc.IsModifiable) Doc.Regenerate();
        }

        public bool StartTransactionGroup(string name)
        {
            if (Doc == null || _transactionGroup != null) return false;
            _transactionGroup = new TransactionGroup(Doc, name);
            return _transactionGroup.Start() == TransactionStatus.Started;
        }

        public bool CommitTransactionGroup(bool rollback)
        {
            if (_transactionGroup == null) return false;
            TransactionGroup group = _transactionGroup;
            _transactionGroup = null;
            if (group.GetStatus() != TransactionStatus.Started) return false;
            // Assimilate merges the group's transactions into one. The method returns true only
            // when the resulting status matches the request: for example, rollback true with
            // RollBack returning RolledBack.
            return (rollback ? group.RollBack() : group.Assimilate()) == (rollback ? TransactionStatus.RolledBack : TransactionStatus.Committed);
        }

        /// <summary>
        /// Opens a transaction; the failure handling options and the failures preprocessor, when
        /// given, are set on it.
        /// </summary>
        public bool StartTransaction(string name, object failuresPreprocessor = null, object failureHandlingOptions = null)
        {
            if (Doc == null || _transaction != null) return false;
            // A null or empty name becomes "Transaction".
            _transaction = new Transaction(Doc, string.IsNullOrEmpty(name) ? "Transaction" : name);
            if (failureHandlingOptions is FailureHandlingOptions options)
                _transaction.SetFailureHandlingOptions(options);
            // The preprocessor is added to the options read back from the transaction, so failure
            // handling options set just above are kept and not replaced.
            if (failuresPreprocessor is IFailuresPreprocessor preprocessor)
                _transaction.SetFailureHandlingOptions(_transaction.GetFailureHandlingOptions().SetFailuresPreprocessor(preprocessor));
            return _transaction.Start() == TransactionStatus.Started;
        }

        /// <summary>
        /// Ends the transaction: rolled back when rollback is true, else committed; with
        /// keepOpen a new transaction of the same name is started right after.
        /// </summary>
        public bool CommitTransaction(bool rollback, bool keepOpen)
        {
            if (_transaction == null) return false;
            Transaction transaction = _transaction;
            _transaction = null;
            // A transaction that is no longer started is dropped without reopening, even when
            // keepOpen is true.
            if (transaction.GetStatus() != TransactionStatus.Started) return false;
            string name = transaction.GetName();
            TransactionStatus status = rollback ? transaction.RollBack() : transaction.Commit();
            // The reopened transaction uses the same name but gets no failure handling options or
            // preprocessor. Whether it starts does not affect the returned value, which reports
            // only the commit or rollback.
            if (keepOpen) StartTransaction(name);
            return status == (rollback ? TransactionStatus.RolledBack : TransactionStatus.Committed);
        }

        public bool StartSubTransaction(string name)
        {
            // IsModifiable is true only inside an open transaction.
            if (Doc == null || _subTransaction != null || !Doc.IsModifiable) return false;
            _subTransaction = new SubTransaction(Doc);
            return _subTransaction.Start() == TransactionStatus.Started;
        }

        public bool CommitSubTransaction(bool rollback, bool keepOpen)
        {
            if (_subTransaction == null) return false;
            SubTransaction subTransaction = _subTransaction;
            _subTransaction = null;
            if (subTransaction.GetStatus() != TransactionStatus.Started) return false;
            TransactionStatus status = rollback ? subTransaction.RollBack() : subTransaction.Commit();
            // The reopened sub-transaction must pass the same checks as a fresh start.
            if (keepOpen) StartSubTransaction(null);
            return status == (rollback ? TransactionStatus.RolledBack : TransactionStatus.Committed);
        }
    }
}
