using System.Collections.Generic;
using System.Windows.Media;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.AssemblyErrorReport
{
    public enum ReportItemType
    {
        SettingAssemblyViewNameFailed
    }

    /// <summary>
    /// One problem met while smart assembly views were made: its kind, the element and the text
    /// the user is shown.
    /// </summary>
    public class AssemblyErrorLogItem
    {
        public ReportItemType Type { get; set; }

        public ElementId ElementId { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// The problems met in one run, for the report shown when it ends.
    /// </summary>
    public static class AssemblyErrorLoger
    {
        public static List<AssemblyErrorLogItem> Items { get; } = new List<AssemblyErrorLogItem>();

        /// <summary>
        /// The icon of the report.
        /// </summary>
        public static ImageSource Icon { get; set; }

        public static void Log(ReportItemType type, Element element, string message)
        {
            Items.Add(new AssemblyErrorLogItem { Type = type, ElementId = element?.Id, Message = message });
        }
    }
}
