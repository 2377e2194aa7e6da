namespace BrinoNo.Revit.ExcelReader
{
	/// <summary>
	/// A range of a sheet that gives its cells and blocks by address.
	/// </summary>
	public class EReaderRange : EReaderRangeB
	{
		internal EReaderRange(EReaderWsheet worksheet, OfficeOpenXml.ExcelRange range)
			: base(worksheet, range)
		{
		}

		/// <summary>
		/// The cell at a 1-based row and column.
		/// </summary>
		public EReaderRange this[int row, int col] => Worksheet.GetRange(Worksheet._sheet.Cells[row, col]);

		/// <summary>
		/// The cell or block at an address such as "C3" or "C3:E5".
		/// </summary>
		public EReaderRange this[string address] => Worksheet.GetRange(Worksheet._sheet.Cells[address]);
	}
}
