namespace BrinoNo.Revit.ExcelReader.DataAccess
{
    /// <summary>
    /// Neither property is checked, so either may be null.
    /// </summary>
    public class FileAndSheetName
    {
        public string FilePath { get; set; }

        public string SheetName { get; set; }
    }
}
