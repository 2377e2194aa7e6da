/*
 * An ICommand like RelayCommand, except that its enabled state needs no manual refresh: WPF
 * requeries CanExecute on input and focus changes.
 */
using System;
using System.Windows.Input;

namespace BrinoNo.Revit.WPFStyles.Base
{
    /// <summary>
    /// Command whose enable state follows WPF's CommandManager.RequerySuggested.
    /// </summary>
    public class RelayCommandWithRS : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public event EventHandler CanExecuteChanged
        {
            // Handlers are passed on to CommandManager.RequerySuggested, which holds them by weak
            // reference. The command has no event of its own and cannot raise the event by hand.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public RelayCommandWithRS(Action<object> execute, Func<object, bool> canExecute = null)
        {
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
    }
}
