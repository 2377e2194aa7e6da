namespace BrinoNo.Revit.ExcelReader.Style
{
    public class ExcelBorderItem
    {
        private readonly OfficeOpenXml.Style.ExcelBorderItem _item;

        internal ExcelBorderItem(OfficeOpenXml.Style.ExcelBorderItem item)
        {
            _item = item;
        }

        /// <summary>
        /// Reads the wrapped item on every access, so a null item throws here.
        /// </summary>
        public ExcelBorderStyle Style => ExcelStyle.ToBorderStyle(_item.Style);
    }
}
