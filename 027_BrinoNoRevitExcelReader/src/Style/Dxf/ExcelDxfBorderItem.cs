namespace BrinoNo.Revit.ExcelReader.Style.Dxf
{
    public class ExcelDxfBorderItem
    {
        internal ExcelDxfBorderItem(OfficeOpenXml.Style.Dxf.ExcelDxfBorderItem item)
        {
            var style = item?.Style;
            Style = style == null ? (ExcelBorderStyle?)null : ExcelStyle.ToBorderStyle(style.Value);
        }

        /// <summary>
        /// Null when the rule leaves this side as the cell has it.
        /// </summary>
        public ExcelBorderStyle? Style { get; }
    }
}
