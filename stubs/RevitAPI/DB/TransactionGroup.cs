// Stand-in for Revit's Autodesk.Revit.DB.TransactionGroup: groups transactions so that they can be rolled back together.
using System;

namespace Autodesk.Revit.DB
{
    public class TransactionGroup : IDisposable
    {
        private readonly Document _document;
        private string _name;
        private int _mark;
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document) : this(document, null) { }

        public TransactionGroup(Document document, string name)
        {
            _document = document ?? throw new ArgumentNullException(nameof(document));
            _name = name;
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

        public TransactionStatus Start()
        {
            if (_status != TransactionStatus.Uninitialized)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction group has already been started.");
            if (_document.ActiveTransaction != null)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("A transaction group cannot be started while a transaction is open.");
            _mark = _document.UndoMark;
            _document.OpenGroups++;
            _status = TransactionStatus.Started;
            return _status;
        }

        public TransactionStatus Commit() => Close(TransactionStatus.Committed);

        /// <summary>
        /// Here Assimilate does exactly what Commit does. In Revit, Assimilate merges the group's
        /// transactions into one undo item under the group's name, while Commit keeps them as
        /// separate items.
        /// </summary>
        public TransactionStatus Assimilate() => Close(TransactionStatus.Committed);

        public TransactionStatus RollBack()
        {
            CheckStarted();
            _document.UndoTo(_mark);
            return Close(TransactionStatus.RolledBack);
        }

        public void Dispose()
        {
            if (_status == TransactionStatus.Started && _document.ActiveTransaction == null) RollBack();
        }

        private TransactionStatus Close(TransactionStatus status)
        {
            CheckStarted();
            _document.OpenGroups--;
            _document.ForgetUndo();
            _status = status;
            return _status;
        }

        private void CheckStarted()
        {
            if (_status != TransactionStatus.Started)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction group has not been started.");
            if (_document.ActiveTransaction != null)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("A transaction inside the group is still open.");
        }
    }
}
