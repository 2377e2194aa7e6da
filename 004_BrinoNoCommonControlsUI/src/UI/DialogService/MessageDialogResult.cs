namespace BrinoNo.CommonControls.UI.DialogService
{
    public enum MessageDialogResult
    {
        Yes,
        No,
        YesToAll,
        Ignore,
        Cancel,
        Success,
        Selected,
        Result02,
    }
}
