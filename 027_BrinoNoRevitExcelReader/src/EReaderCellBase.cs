using OfficeOpenXml;

namespace BrinoNo.Revit.ExcelReader
{
	/// <summary>
	/// Base of every addressed object of the reader; turns an A1-style address into row and column
	/// bounds.
	/// </summary>
	public abstract class EReaderCellBase
	{
		/// <summary>
		/// Reads "B2", "B2:D4", "$B$2", "B:D" or "2:4" into 1-based bounds. Returns false and zeros
		/// for an address that does not parse.
		/// </summary>
		public static bool GetRowColFromAddress(string cellAddress, out int fromRow, out int fromColumn, out int toRow, out int toColumn)
		{
			fromRow = fromColumn = toRow = toColumn = 0;
			if (string.IsNullOrWhiteSpace(cellAddress))
				return false;
			try
			{
				var address = new ExcelAddressBase(cellAddress.Trim());
				if (address.Start.Row <= 0 || address.Start.Column <= 0)
					return false;
				fromRow = address.Start.Row;
				fromColumn = address.Start.Column;
				toRow = address.End.Row;
				toColumn = address.End.Column;
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
