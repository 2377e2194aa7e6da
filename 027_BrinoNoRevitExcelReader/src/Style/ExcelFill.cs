namespace BrinoNo.Revit.ExcelReader.Style
{
    public class ExcelFill
    {
        internal ExcelFill(OfficeOpenXml.Style.ExcelFill fill)
        {
            BackgroundColor = new ExcelColor(fill.BackgroundColor);
        }

        /// <summary>
        /// The colour a solid fill paints the cell with.
        /// </summary>
        public ExcelColor BackgroundColor { get; }
    }
}
