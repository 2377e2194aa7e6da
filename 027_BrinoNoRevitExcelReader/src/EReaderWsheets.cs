using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.ExcelReader
{
	/// <summary>
	/// The worksheets of a workbook in tab order; chart sheets, which have no cells, are left out.
	/// </summary>
	public class EReaderWsheets : IEnumerable<EReaderWsheet>
	{
		private readonly List<EReaderWsheet> _sheets;

		internal EReaderWsheets(EReaderWbook workbook, OfficeOpenXml.ExcelWorksheets sheets)
		{
			_sheets = sheets.Where(x => !(x is OfficeOpenXml.ExcelChartsheet)).Select(x => new EReaderWsheet(workbook, x)).ToList();
		}

		/// <summary>
		/// The sheet with this name, compared without case as Excel does; null when there is none.
		/// </summary>
		public EReaderWsheet this[string name] => _sheets.FirstOrDefault(x => string.Equals(x.Name, name, System.StringComparison.OrdinalIgnoreCase));

		public IEnumerator<EReaderWsheet> GetEnumerator()
		{
			return _sheets.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
