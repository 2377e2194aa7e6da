/*
 * Couples a Revit view with its saved Excel import settings; Name falls back to an empty string
 * when no view is set.
 */
using BrinoNo.Revit.Excel2R.Persistance;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Excel2R.Models
{
    public class ViewAndSettings
    {
        public View V { get; set; }
        public string Name =>V?.Name??"";
        public SettingsData Settings { get; set; }
    }
}
