namespace BrinoNo.Revit.ExcelReader.Style
{
    /// <summary>
    /// A colour as the file gives it: either ARGB hex in Rgb, or a theme colour index in Theme that
    /// Tint lightens (above 0) or darkens (below 0).
    /// </summary>
    public class ExcelColor
    {
        internal ExcelColor(string rgb, string theme, decimal tint)
        {
            Rgb = rgb;
            Theme = theme;
            Tint = tint;
        }

        internal ExcelColor(OfficeOpenXml.Style.ExcelColor color)
            : this(color.Rgb, color.Theme, color.Tint)
        {
        }

        internal ExcelColor(OfficeOpenXml.Style.XmlAccess.ExcelColorXml color)
            : this(color.Rgb, color.Theme, color.Tint)
        {
        }

        public string Rgb { get; }

        public string Theme { get; }

        public decimal Tint { get; }
    }
}
