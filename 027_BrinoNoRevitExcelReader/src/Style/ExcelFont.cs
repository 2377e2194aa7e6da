namespace BrinoNo.Revit.ExcelReader.Style
{
    public class ExcelFont
    {
        private readonly OfficeOpenXml.Style.ExcelFont _font;

        internal ExcelFont(OfficeOpenXml.Style.ExcelFont font)
        {
            _font = font;
            // Color is wrapped once here, while the other properties read the font on each access;
            // a null font throws here.
            Color = new ExcelColor(font.Color);
        }

        public string Name => _font.Name;

        /// <summary>
        /// Size in points.
        /// </summary>
        public float Size => _font.Size;

        public bool Bold => _font.Bold;

        public bool Italic => _font.Italic;

        public bool UnderLine => _font.UnderLine;

        public ExcelColor Color { get; }
    }
}
