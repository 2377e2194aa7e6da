namespace BrinoNo.Revit.ExcelReader.Style.Dxf
{
    public class ExcelDxfFill
    {
        internal ExcelDxfFill(OfficeOpenXml.Style.Dxf.ExcelDxfFill fill)
        {
            // Built even for a null fill, so BackgroundColor is never null.
            BackgroundColor = new ExcelDxfColor(fill?.BackgroundColor);
        }

        public ExcelDxfColor BackgroundColor { get; }
    }
}
