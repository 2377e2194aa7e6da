/*
 * Holds the analysed attributes of one worksheet cell as settable properties with no logic:
 * position and address, text, value, formula and number format, size and offsets, font, alignment
 * and indent, merge and centring details, border colours and styles, wrap flags and fill colour.
 * Values are stored as given; nothing here validates or converts them.
 */
namespace BrinoNo.Revit.ExcelReader.Servises.ExcelDataReader
{
    public class AnalyzedSheetData
    {
        #region ЯЧЕЙКИ
        /// <summary>
        /// Row and column are integers, and the address is kept separately as text; nothing keeps
        /// the three consistent.
        /// </summary>
        public int ColumnName_Row { get; set; }
        public int ColumnName_Col { get; set; }
        public string ColumnName_Address { get; set; }
        public string ColumnName_Text { get; set; }
        public string ColumnName_Wrap { get; set; }
        public int ColumnName_Lines { get; set; }
        public string ColumnName_NumFormat { get; set; }
        public string ColumnName_Value { get; set; }
        public string ColumnName_Formula { get; set; }
        /// <summary>
        /// Geometry is held as doubles in whatever units the code filling it uses.
        /// </summary>
        public double ColumnName_Height { get; set; }
        public double ColumnName_Width { get; set; }
        public double ColumnName_Top { get; set; }
        public double ColumnName_Left { get; set; }
        public string ColumnName_Font { get; set; }
        public string ColumnName_FontColor { get; set; }
        public string ColumnName_FontSize { get; set; }
        public string ColumnName_FontStyle { get; set; }
        /// <summary>
        /// Only Bold is a bool; Italic and Underline are strings, so code reading the style must
        /// treat them differently.
        /// </summary>
        public bool ColumnName_Bold { get; set; }
        public string ColumnName_Italic { get; set; }
        public string ColumnName_Underline { get; set; }
        public string ColumnName_TextOrient { get; set; }
        public string ColumnName_VAllign { get; set; }
        public string ColumnName_HAllign { get; set; }
        public int ColumnName_Indent { get; set; }
        public string ColumnName_Merge { get; set; }
        public string ColumnName_MergedColumns { get; set; }
        public string ColumnName_MergedRows { get; set; }
        public string ColumnName_MergedFirst { get; set; }
        public string ColumnName_MergedFirstAddress { get; set; }
        public string ColumnName_Centered { get; set; }
        public string ColumnName_CenteredFirst { get; set; }
        public string ColumnName_CenteredFirstAddress { get; set; }
        /// <summary>
        /// Borders have six directions each, with colour and style held as separate strings.
        /// </summary>
        public string ColumnName_BColorR { get; set; }
        public string ColumnName_BColorL { get; set; }
        public string ColumnName_BColorT { get; set; }
        public string ColumnName_BColorB { get; set; }
        public string ColumnName_BColorDU { get; set; }
        public string ColumnName_BColorDD { get; set; }
        public string ColumnName_BStyleR { get; set; }
        public string ColumnName_BStyleL { get; set; }
        public string ColumnName_BStyleT { get; set; }
        public string ColumnName_BStyleB { get; set; }
        public string ColumnName_BStyleDU { get; set; }
        public string ColumnName_BStyleDD { get; set; }
        /// <summary>
        /// Rewrap is a bool while Wrap above is a string.
        /// </summary>
        public bool ColumnName_Rewrap { get; set; }
        public string ColumnName_FillColor { get; set; }
        #endregion
    }
}
