namespace BrinoNo.Revit.ExcelReader
{
	/// <summary>
	/// A cell address or a list of ranges. Address separates the ranges with commas,
	/// AddressSpaceSeparated with spaces as the file does; the bounds are those of the first range.
	/// </summary>
	public class EReaderAddress : EReaderCellBase
	{
		internal int _fromRow;
		internal int _fromCol;
		internal int _toRow;
		internal int _toCol;

		public EReaderAddress(string address)
		{
			Address = (address ?? string.Empty).Trim().Replace(' ', ',');
			GetRowColFromAddress(Address.Split(',')[0], out _fromRow, out _fromCol, out _toRow, out _toCol);
		}

		public EReaderAddress(int fromRow, int fromCol, int toRow, int toCol)
		{
			_fromRow = fromRow;
			_fromCol = fromCol;
			_toRow = toRow;
			_toCol = toCol;
			Address = fromRow == toRow && fromCol == toCol
				? OfficeOpenXml.ExcelCellBase.GetAddress(fromRow, fromCol)
				: OfficeOpenXml.ExcelCellBase.GetAddress(fromRow, fromCol, toRow, toCol);
		}

		public string Address { get; }

		public string AddressSpaceSeparated => Address.Replace(',', ' ');

		public ExcelCellAddress Start => new ExcelCellAddress(_fromRow, _fromCol);

		public ExcelCellAddress End => new ExcelCellAddress(_toRow, _toCol);
	}
}
