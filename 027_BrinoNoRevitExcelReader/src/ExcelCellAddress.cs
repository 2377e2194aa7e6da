namespace BrinoNo.Revit.ExcelReader
{
	/// <summary>
	/// One corner of a range, 1-based.
	/// </summary>
	public class ExcelCellAddress
	{
		public ExcelCellAddress(int row, int column)
		{
			Row = row;
			Column = column;
		}

		public int Row { get; }

		public int Column { get; }
	}
}
