namespace BrinoNo.Revit.ExcelReader.Style.Dxf
{
    /// <summary>
    /// The format a conditional formatting rule lays over the cells it covers.
    /// </summary>
    public class ExcelDxfStyleConditionalFormatting
    {
        internal ExcelDxfStyleConditionalFormatting(OfficeOpenXml.Style.Dxf.ExcelDxfStyleConditionalFormatting style)
        {
            Border = new ExcelDxfBorderBase(style.Border);
            Fill = new ExcelDxfFill(style.Fill);
        }

        public ExcelDxfBorderBase Border { get; }

        public ExcelDxfFill Fill { get; }
    }
}
