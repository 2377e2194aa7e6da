using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Common.FormSettings
{
    /// <summary>
    /// Remembers the size and place of the sort-mark forms in their own settings file.
    /// </summary>
    public static class FormSettingsManagerSortMarkBID
    {
        public const string FileName = "FormSettingsSortMarkBID.xml";

        public static void LoadFormData(Form form)
        {
            FormSettingsManager.LoadFormData(form, FileName);
        }

        public static void SaveFormData(Form form)
        {
            FormSettingsManager.SaveFormData(form, FileName);
        }
    }
}
