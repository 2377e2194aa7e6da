namespace BrinoNo.CommonControls.UI.ReportViews
{
    /// <summary>
    /// One line of a report: the group it is listed under, the item and what happened to it.
    /// </summary>
    public class SimpleReportItemViewModel
    {
        public SimpleReportItemViewModel(string group, string item, string message)
        {
            Group = group;
            Item = item;
            Message = message;
        }

        public string Group { get; }
        public string Item { get; }
        public string Message { get; }
    }
}
