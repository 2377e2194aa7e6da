using Ac.ProgressBar;

namespace BrinoNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Shows the progress window of a tool while it works.
    /// </summary>
    public static class ProgressUtilities
    {
        public static void ShowProgress(string status, bool hideCancelButton, bool isCancelable)
        {
            Progress.Show(status, isCancelable);
            if (hideCancelButton)
                Progress.HideCancelButton();
        }

        public static void Hide()
        {
            Progress.Hide();
        }
    }
}
