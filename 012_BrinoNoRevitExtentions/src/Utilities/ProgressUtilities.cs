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

        public static void Show(string status)
        {
            Progress.Show(status, false);
        }

        public static void Hide()
        {
            Progress.Hide();
        }

        /// <summary>
        /// showOld is kept for callers that keep the window's last text.
        /// </summary>
        public static void Hide(bool showOld)
        {
            Progress.Hide();
        }

        /// <summary>
        /// Shows the window with a counter of maximum steps.
        /// </summary>
        public static void ShowProgressWithInit(string status, int maximum)
        {
            Show(status);
            InitCounter(maximum);
        }

        public static bool IsShown()
        {
            return Progress.IsShown;
        }

        public static void SetStatus(string status)
        {
            Progress.SetStatus(status);
        }

        /// <summary>
        /// The second line of the window; showOld is kept for callers that keep the previous text
        /// beside the new one.
        /// </summary>
        public static void SetComment(string comment, bool showOld = true)
        {
            Progress.SetComment(comment);
        }

        public static void InitCounter(int maximum, bool showOld = true)
        {
            Progress.ProgressInit(maximum);
        }

        public static void IncrementProgressCounter(bool showOld = true)
        {
            Progress.ProgressNext();
        }

        /// <summary>
        /// Switches the bar to running without a count, for steps of unknown length.
        /// </summary>
        public static void ProgressMargue()
        {
            Progress.ProgressInit(0);
        }

        public static bool WasTerminatedByUser()
        {
            return Progress.IsShown && Progress.WasTerminatedByUser;
        }
    }
}
