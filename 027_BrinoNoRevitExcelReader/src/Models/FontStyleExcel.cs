/*
 * Describes one font style and derives two display keys from it: FontId from name, size and style
 * words, and FontCaption, which adds the colour and is what ToString returns. Sizes below 1 are
 * raised to 1 by the constructor and by the FontSizeFloat getter.
 */
namespace BrinoNo.Revit.ExcelReader.Models
{
    /// <summary>
    /// Служебный класс стилей шрифта для подсчета статистической информации в таблице
    /// </summary>
    public class FontStyleExcel
    {
        public string FontName { get; set; }

        public string FontId { get; set; }

        public string FontCaption { get; set; }

        public string AssignedName { get; set; }

        public string ActualName
        {
            get
            {
                // Falls back to FontName when AssignedName is null, empty or whitespace.
                return !string.IsNullOrWhiteSpace(AssignedName) ? AssignedName : FontName;
            }
        }

        public double FontSize { get; set; }

        private float _fontSizeFloat;
        public float FontSizeFloat

        {

            get
            {
                // The getter stores the clamp, so after reading a value below 1 the field holds 1;
                // the setter accepts any value.
                if (_fontSizeFloat < 1)
                {
                    _fontSizeFloat = 1;
                }
                return _fontSizeFloat;
            }

            set { _fontSizeFloat = value; }

        }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Underline { get; set; }

        public string ForeColor { get; set; }

        public FontStyleExcel(string fontName, double fontSize, float fontSizeFloat, bool bold, bool italic, bool underline, string fontColor)
        {
            // Example: a size of 0.5 is stored and formatted as 1.
            if (fontSize < 1)
            {
                fontSize = 1;
            }
            FontName = fontName;
            FontSize = fontSize;
            FontSizeFloat = fontSizeFloat;
            Bold = bold;
            Italic = italic;
            Underline = underline;
            ForeColor = fontColor;
            // Each set flag appends a space and its style word, and the regular word is added only
            // when no flag is set, so this text always starts with a space.
            string fontStyle = string.Empty;
            if (bold)
            {
                fontStyle += " " + ExcekReaderConstants.Fstyle_Bold;
            }

            if (italic)
            {
                fontStyle += " " + ExcekReaderConstants.Fstyle_Italic;
            }

            if (underline)
            {
                fontStyle += " " + ExcekReaderConstants.Fstyle_Underline;
            }

            if (!bold && !italic && !underline)
            {
                fontStyle += " " + ExcekReaderConstants.Fstyle_Regular;
            }

            // Because fontStyle starts with a space, two spaces follow "pt"; FontId ignores
            // colour, so styles differing only in colour share an id but not a caption.
            FontId = string.Format("{0}  {1} pt {2}", fontName, fontSize, fontStyle);
            FontCaption = string.Format("{0}  {1} pt {2} {3}", fontName, fontSize, fontStyle, fontColor);
        }

        public override string ToString()
        {
            return FontCaption;
        }
    }
}
