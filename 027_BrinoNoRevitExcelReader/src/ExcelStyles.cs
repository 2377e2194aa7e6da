using BrinoNo.Revit.ExcelReader.Style.XmlAccess;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.ExcelReader
{
	/// <summary>
	/// The style tables of a workbook.
	/// </summary>
	public class ExcelStyles
	{
		internal ExcelStyles(OfficeOpenXml.ExcelStyles styles)
		{
			Fonts = styles.Fonts.Select(x => new ExcelFontXml(x)).ToList();
		}

		/// <summary>
		/// The fonts of the workbook in file order; the first one is the default font.
		/// </summary>
		public IReadOnlyList<ExcelFontXml> Fonts { get; }
	}
}
