using BrinoNo.Revit.ExcelReader.ConditionalFormatting;
using BrinoNo.Revit.ExcelReader.Style;

namespace BrinoNo.Revit.ExcelReader
{
	/// <summary>
	/// A cell or block of cells of a sheet as read from the file. Value, Text and Style are those of
	/// the top-left cell.
	/// </summary>
	public class EReaderRangeB : EReaderAddress
	{
		internal readonly OfficeOpenXml.ExcelRange _range;
		private ExcelStyle _style;

		internal EReaderRangeB(EReaderWsheet worksheet, OfficeOpenXml.ExcelRange range)
			: base(range.Start.Row, range.Start.Column, range.End.Row, range.End.Column)
		{
			Worksheet = worksheet;
			_range = range;
		}

		public EReaderWsheet Worksheet { get; }

		public object Value => _range.Value;

		/// <summary>
		/// The value formatted with the cell's number format, as Excel shows it.
		/// </summary>
		public string Text => _range.Text;

		/// <summary>
		/// True when the cell belongs to a merged block.
		/// </summary>
		public bool Merge => _range.Merge;

		public ExcelStyle Style => _style ?? (_style = new ExcelStyle(_range.Style));

		public RangeConditionalFormatting ConditionalFormatting => new RangeConditionalFormatting(Worksheet);
	}
}
