// Stand-in for Revit's Autodesk.Revit.DB.SubTransaction: a nested scope inside an open transaction; RollBack undoes its changes only.
using System;

namespace Autodesk.Revit.DB
{
    public class SubTransaction : IDisposable
    {
        private readonly Document _document;
        private Transaction _owner;
        private int _mark;
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public SubTransaction(Document document)
        {
            _document = document ?? throw new ArgumentNullException(nameof(document));
        }

        public TransactionStatus GetStatus() => _status;

        public bool HasStarted() => _status != TransactionStatus.Uninitialized;

        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;

        public TransactionStatus Start()
        {
            if (_status != TransactionStatus.Uninitialized)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The sub-transaction has already been started.");
            _owner = _document.ActiveTransaction
                ?? throw new Autodesk.Revit.Exceptions.InvalidOperationException("A sub-transaction can only be started inside an open transaction.");
            _owner.OpenSubTransactions++;
            _mark = _document.UndoMark;
            _status = TransactionStatus.Started;
            return _status;
        }

        public TransactionStatus Commit()
        {
            CheckStarted();
            _owner.OpenSubTransactions--;
            _status = TransactionStatus.Committed;
            return _status;
        }

        public TransactionStatus RollBack()
        {
            CheckStarted();
            _document.UndoTo(_mark);
            _owner.OpenSubTransactions--;
            _status = TransactionStatus.RolledBack;
            return _status;
        }

        public void Dispose()
        {
            if (_status == TransactionStatus.Started && ReferenceEquals(_document.ActiveTransaction, _owner)) RollBack();
        }

        private void CheckStarted()
        {
            if (_status != TransactionStatus.Started || !ReferenceEquals(_document.ActiveTransaction, _owner))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The sub-transaction has not been started.");
        }
    }
}
