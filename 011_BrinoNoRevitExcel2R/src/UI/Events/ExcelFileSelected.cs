using Prism.Events;

namespace BrinoNo.Revit.Excel2R.UI.Events
{
    /// <summary>
    /// Published with the sheets read from a newly chosen Excel file.
    /// </summary>
    public class ExcelFileSelected<T> : PubSubEvent<T>
    {
    }
}
