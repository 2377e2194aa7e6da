namespace BrinoNo.Revit.ExcelReader.Style.XmlAccess
{
    /// <summary>
    /// One font of the workbook's font table. Scheme is set ("minor", "major") for the theme fonts
    /// the workbook's default style uses.
    /// </summary>
    public class ExcelFontXml
    {
        internal ExcelFontXml(OfficeOpenXml.Style.XmlAccess.ExcelFontXml font)
        {
            Name = font.Name;
            Size = font.Size;
            Bold = font.Bold;
            Italic = font.Italic;
            UnderLine = font.UnderLine;
            Scheme = font.Scheme;
            Color = new ExcelColor(font.Color);
        }

        public string Name { get; }

        public float Size { get; }

        public bool Bold { get; }

        public bool Italic { get; }

        public bool UnderLine { get; }

        public string Scheme { get; }

        public ExcelColor Color { get; }
    }
}
