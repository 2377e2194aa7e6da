using System;
using System.Windows.Input;

namespace BrinoNo.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// Bound to the combo box's Loaded event with the combo box as parameter; hooks the view
    /// model to the control's template parts.
    /// </summary>
    public class CmbBoxLoadedCommand : ICommand
    {
        private readonly ComboBoxRevitVM _viewModel;

        public event EventHandler CanExecuteChanged;

        public CmbBoxLoadedCommand(ComboBoxRevitVM viewModel)
        {
            _viewModel = viewModel;
        }

        public bool CanExecute(object parameter)
        {
            return _viewModel != null;
        }

        public void Execute(object parameter)
        {
            _viewModel.ComboRevitElements_Loaded(parameter);
        }
    }
}
