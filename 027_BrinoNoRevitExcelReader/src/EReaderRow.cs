namespace BrinoNo.Revit.ExcelReader
{
	public class EReaderRow
	{
		private readonly OfficeOpenXml.ExcelRow _row;

		internal EReaderRow(EReaderWsheet worksheet, OfficeOpenXml.ExcelRow row)
		{
			_row = row;
			RowID = ((ulong)worksheet._sheet.Index) + (((ulong)row.Row) << 29);
		}

		/// <summary>
		/// Identifies the row among the rows of all sheets of the workbook.
		/// </summary>
		public ulong RowID { get; }

		public bool Hidden => _row.Hidden;

		/// <summary>
		/// Height in points; the sheet's default height when the row sets none.
		/// </summary>
		public double Height => _row.Height;
	}
}
