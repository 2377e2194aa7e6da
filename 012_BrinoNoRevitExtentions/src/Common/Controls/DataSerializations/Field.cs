namespace BrinoNo.Revit.Extentions.Common.Controls.DataSerializations
{
    /// <summary>
    /// A column that the browser can group by: its name and the MUI code of its caption.
    /// </summary>
    public class Field
    {
        public string Name;
        public string mlCode;
    }
}
