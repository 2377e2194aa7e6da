namespace BrinoNo.CommonControls.UI.DialogService
{
    /// <summary>
    /// Shows messages and questions to the user on behalf of a view model.
    /// </summary>
    public interface IMessageDialogService
    {
        /// <summary>
        /// Asks a yes / yes to all / no question.
        /// </summary>
        MessageDialogResult ShowYesAppyToAllNoDialog(string caption, string message);
    }
}
