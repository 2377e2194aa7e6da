using BrinoNo.Revit.ExcelReader.ConditionalFormatting;
using BrinoNo.Revit.ExcelReader.ConditionalFormatting.Contracts;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.ExcelReader
{
	/// <summary>
	/// One sheet of a workbook read from a file. Uri is the path of that file.
	/// </summary>
	public class EReaderWsheet
	{
		internal readonly OfficeOpenXml.ExcelWorksheet _sheet;
		private List<IExcelConditionalFormattingRule> _conditionalFormatting;
		private List<string> _mergedCells;

		internal EReaderWsheet(EReaderWbook workbook, OfficeOpenXml.ExcelWorksheet sheet)
		{
			Workbook = workbook;
			_sheet = sheet;
			View = new ExcelWorksheetView(sheet.View);
		}

		public EReaderWbook Workbook { get; }

		public string Name => _sheet.Name;

		public string Uri => Workbook.Package.File?.FullName;

		/// <summary>
		/// The used block from the first to the last cell with a value or style; null for an empty
		/// sheet.
		/// </summary>
		public EReaderAddress Dimension
		{
			get
			{
				var dimension = _sheet.Dimension;
				return dimension == null ? null : new EReaderAddress(dimension.Start.Row, dimension.Start.Column, dimension.End.Row, dimension.End.Column);
			}
		}

		public EReaderRange Cells => GetRange(_sheet.Cells);

		/// <summary>
		/// Addresses of the merged blocks, such as "C3:E5".
		/// </summary>
		public IReadOnlyList<string> MergedCells => _mergedCells ?? (_mergedCells = _sheet.MergedCells.Where(x => !string.IsNullOrEmpty(x)).ToList());

		public ExcelWorksheetView View { get; }

		/// <summary>
		/// The conditional formatting rules of the sheet, with the addresses they cover.
		/// </summary>
		public IEnumerable<IExcelConditionalFormattingRule> ConditionalFormatting
		{
			get
			{
				if (_conditionalFormatting == null)
				{
					_conditionalFormatting = _sheet.ConditionalFormatting
						.Select(x => (IExcelConditionalFormattingRule)new ExcelConditionalFormattingRule(x))
						.ToList();
				}
				return _conditionalFormatting;
			}
		}

		public EReaderRow Row(int row)
		{
			return new EReaderRow(this, _sheet.Row(row));
		}

		public EReaderCol Column(int col)
		{
			return new EReaderCol(_sheet.Column(col));
		}

		internal EReaderRange GetRange(OfficeOpenXml.ExcelRange range)
		{
			return new EReaderRange(this, range);
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
