/*
 * Shows localized messages and progress: each method looks up the text for a resource key through
 * Localization and hands it to the message-box or progress utilities.
 */
using System.Windows.Forms;
using Ac.Mui;
using BrinoNo.Revit.Extentions.Utilities;

namespace BrinoNo.Revit.Extentions.VB
{
    public static class UtilitiesVB
    {
        public static void ShowMessage(string key)
        {
            MessageBoxUtilities.ShowMessage1(Localization.GetString(key), MessageBoxIcon.Information);
        }

        public static void ShowProgress(string key)
        {
            ProgressUtilities.Show(Localization.GetString(key));
        }

        public static void HideProgress()
        {
            ProgressUtilities.Hide();
        }
    }
}
