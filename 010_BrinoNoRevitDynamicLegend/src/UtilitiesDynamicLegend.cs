using System.Windows.Forms;
using Ac.Mui;
using BrinoNo.Revit.Extentions.Utilities;

namespace BrinoNo.Revit.DynamicLegend
{
    /// <summary>
    /// Messages of the dynamic legend, looked up by their code in the MUI resources.
    /// </summary>
    static class UtilitiesDynamicLegend
    {
        public static void ShowMessage(string code)
        {
            ShowText(Localization.GetString(code));
        }

        public static void ShowMessage(string code, string argument)
        {
            ShowText(string.Format(Localization.GetString(code), argument));
        }

        public static void ShowText(string text)
        {
            MessageBoxUtilities.ShowText(text, MessageBoxIcon.Information);
        }
    }
}
