/*
 * Wraps an execute delegate and an optional canExecute delegate as a WPF ICommand. A missing
 * canExecute means the command is always enabled.
 */
using System;
using System.Windows.Input;

namespace BrinoNo.Revit.WPFStyles.Base
{
    /// <summary>
    /// Command whose enable state is refreshed only when OnCanExecuteChanged is called.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            // A null execute throws here at construction, not later when the command is invoked.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// WPF rechecks CanExecute only after this event is raised. Callers whose condition changes
        /// must call this method to update the bound control.
        /// </summary>
        public void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
