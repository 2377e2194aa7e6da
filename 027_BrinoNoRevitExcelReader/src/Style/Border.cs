namespace BrinoNo.Revit.ExcelReader.Style
{
    /// <summary>
    /// The four sides and the diagonal of a cell. A cell has one diagonal style, drawn up, down or
    /// both ways as DiagonalUp and DiagonalDown say.
    /// </summary>
    public class Border
    {
        private readonly OfficeOpenXml.Style.Border _border;

        internal Border(OfficeOpenXml.Style.Border border)
        {
            _border = border;
            Top = new ExcelBorderItem(border.Top);
            Bottom = new ExcelBorderItem(border.Bottom);
            Left = new ExcelBorderItem(border.Left);
            Right = new ExcelBorderItem(border.Right);
            Diagonal = new ExcelBorderItem(border.Diagonal);
        }

        public ExcelBorderItem Top { get; }

        public ExcelBorderItem Bottom { get; }

        public ExcelBorderItem Left { get; }

        public ExcelBorderItem Right { get; }

        public ExcelBorderItem Diagonal { get; }

        /// <summary>
        /// The diagonal runs from the bottom-left to the top-right corner.
        /// </summary>
        public bool DiagonalUp => _border.DiagonalUp;

        /// <summary>
        /// The diagonal runs from the top-left to the bottom-right corner.
        /// </summary>
        public bool DiagonalDown => _border.DiagonalDown;
    }
}
