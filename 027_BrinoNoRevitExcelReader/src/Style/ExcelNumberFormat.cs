namespace BrinoNo.Revit.ExcelReader.Style
{
    public class ExcelNumberFormat
    {
        private readonly OfficeOpenXml.Style.ExcelNumberFormat _format;

        internal ExcelNumberFormat(OfficeOpenXml.Style.ExcelNumberFormat format)
        {
            _format = format;
        }

        /// <summary>
        /// The format code, such as "General" or "0.00".
        /// </summary>
        public string Format => _format.Format;
    }
}
