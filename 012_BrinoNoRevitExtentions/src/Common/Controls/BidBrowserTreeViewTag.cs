namespace BrinoNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// What a node of the BidBrowser tree stands for: one value of one grouping field.
    /// </summary>
    public class BidBrowserTreeViewTag
    {
        public BidBrowserTreeViewTag()
        {
        }

        public BidBrowserTreeViewTag(string fieldName, object value)
        {
            FieldName = fieldName;
            Value = value;
        }

        public string FieldName;
        public object Value;
    }
}
