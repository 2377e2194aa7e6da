namespace BrinoNo.Revit.ExcelReader.Style.Dxf
{
    public class ExcelDxfBorderBase
    {
        internal ExcelDxfBorderBase(OfficeOpenXml.Style.Dxf.ExcelDxfBorderBase border)
        {
            // Each side is built even when border is null, so the four properties are never null.
            Top = new ExcelDxfBorderItem(border?.Top);
            Bottom = new ExcelDxfBorderItem(border?.Bottom);
            Left = new ExcelDxfBorderItem(border?.Left);
            Right = new ExcelDxfBorderItem(border?.Right);
        }

        public ExcelDxfBorderItem Top { get; }

        public ExcelDxfBorderItem Bottom { get; }

        public ExcelDxfBorderItem Left { get; }

        public ExcelDxfBorderItem Right { get; }
    }
}
