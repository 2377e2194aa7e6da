namespace BrinoNo.Revit.ExcelReader
{
	public class ExcelWorksheetView
	{
		private readonly OfficeOpenXml.ExcelWorksheetView _view;

		internal ExcelWorksheetView(OfficeOpenXml.ExcelWorksheetView view)
		{
			_view = view;
		}

		/// <summary>
		/// Zoom of the sheet in percent.
		/// </summary>
		public int ZoomScale => _view.ZoomScale;
	}
}
