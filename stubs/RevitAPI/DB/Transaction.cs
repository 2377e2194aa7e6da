// Stand-in for Revit's Autodesk.Revit.DB.Transaction: opens a document for changes; Commit runs the updaters they trigger, RollBack undoes them.
using System;

namespace Autodesk.Revit.DB
{
    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private string _name;
        private int _mark;
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public Transaction(Document document) : this(document, null) { }

        public Transaction(Document document, string name)
        {
            _document = document ?? throw new ArgumentNullException(nameof(document));
            _name = name;
        }

        internal int OpenSubTransactions { get; set; }

        private FailureHandlingOptions _failureHandlingOptions = new FailureHandlingOptions();

        public FailureHandlingOptions GetFailureHandlingOptions() => _failureHandlingOptions.Clone();

        public void SetFailureHandlingOptions(FailureHandlingOptions options)
        {
            _failureHandlingOptions = (options ?? throw new ArgumentNullException(nameof(options))).Clone();
        }

        public string GetName() => _name;

        public TransactionStatus GetStatus() => _status;

        public bool HasStarted() => _status != TransactionStatus.Uninitialized;

        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;

        public TransactionStatus Start(string name)
        {
            _name = name;
            return Start();
        }

        /// <summary>
        /// A committed or rolled back transaction can be started again, as in Revit.
        /// </summary>
        public TransactionStatus Start()
        {
            if (_status == TransactionStatus.Started)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has already been started.");
            if (string.IsNullOrEmpty(_name))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction does not have a valid name assigned.");
            if (_document.ActiveTransaction != null)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Starting a new transaction is not permitted. It could be because another transaction already started and has not been completed yet.");
            if (_document.IsReadOnly)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The document is read-only.");
            _mark = _document.UndoMark;
            _failureHandlingOptions = new FailureHandlingOptions();
            _document.ActiveTransaction = this;
            _status = TransactionStatus.Started;
            return _status;
        }

        /// <summary>
        /// This stub runs no failure processing and ignores the failure handling options, so a
        /// commit that passes its checks always ends Committed. In Revit, Commit runs failure
        /// handling, which can end in another status such as RolledBack.
        /// </summary>
        public TransactionStatus Commit()
        {
            CheckStarted();
            if (OpenSubTransactions > 0)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has an open sub-transaction.");
            UpdaterRegistry.ExecuteTriggered(_document, _mark);
            _document.ActiveTransaction = null;
            _document.ForgetUndo();
            _status = TransactionStatus.Committed;
            return _status;
        }

        public TransactionStatus RollBack()
        {
            CheckStarted();
            _document.UndoTo(_mark);
            _document.ActiveTransaction = null;
            OpenSubTransactions = 0;
            _status = TransactionStatus.RolledBack;
            return _status;
        }

        public void Dispose()
        {
            if (_status == TransactionStatus.Started) RollBack();
        }

        private void CheckStarted()
        {
            if (_status != TransactionStatus.Started || !ReferenceEquals(_document.ActiveTransaction, this))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has not been started.");
        }
    }
}
