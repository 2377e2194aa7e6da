namespace BrinoNo.Revit.Extentions.Common.Controls.SortGrids
{
    /// <summary>
    /// Progress shown while grids are renumbered.
    /// </summary>
    public static class FormProgressThread
    {
        public static void ProgressStatus(string status)
        {
            // Shows the bar on the first status and only changes its text after that, so repeated
            // calls reuse one window.
            if (!Ac.ProgressBar.Progress.IsShown)
                Ac.ProgressBar.Progress.Show(status, false);
            else
                Ac.ProgressBar.Progress.SetStatus(status);
        }

        public static void Finish()
        {
            Ac.ProgressBar.Progress.Hide();
        }
    }
}
