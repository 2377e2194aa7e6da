using System.Windows.Forms;
using BrinoNo.Revit.Extentions.Utilities;

namespace BrinoNo.Revit.SortMark
{
    public static class UtilitiesSM
    {
        /// <summary>
        /// Hides the progress window and shows the localized message; the arguments fill its
        /// placeholders.
        /// </summary>
        public static void ShowMessage(string messageCode, params object[] args)
        {
            ProgressUtilities.Hide();
            MessageBoxUtilities.ShowMessage1(Localization.GetString(messageCode, args), MessageBoxIcon.Exclamation);
        }
    }
}
