using Prism.Events;

namespace BrinoNo.Revit.Excel2R.UI.Events
{
    /// <summary>
    /// Published when a sheet is ticked or unticked for drawing.
    /// </summary>
    public class ExcelSheetSelected<T> : PubSubEvent<T>
    {
    }
}
