using BrinoNo.Revit.ExcelReader.Style;

namespace BrinoNo.Revit.ExcelReader
{
	public class EReaderCol
	{
		private readonly OfficeOpenXml.ExcelColumn _column;
		private ExcelStyle _style;

		internal EReaderCol(OfficeOpenXml.ExcelColumn column)
		{
			_column = column;
		}

		public bool Hidden => _column.Hidden;

		/// <summary>
		/// Width in characters of the default font; the sheet's default width when the column sets
		/// none.
		/// </summary>
		public double Width => _column.Width;

		public ExcelStyle Style => _style ?? (_style = new ExcelStyle(_column.Style));
	}
}
