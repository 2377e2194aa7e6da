using BrinoNo.Common.ValueProviders.Interfaces;
using System.IO;

namespace BrinoNo.Revit.ExcelReader.DataAccess.Readers
{
    /// <summary>
    /// Reads a workbook file (.xlsx, .xlsm). Returns null when the file is missing or cannot be read
    /// as a workbook, such as an old .xls file.
    /// </summary>
    public class EReaderPackExcelReader : IValueProvider<string, EReaderPack>
    {
        public EReaderPack Provide(string filePath)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath))
                {
                    var pack = new EReaderPack(new FileInfo(filePath));
                    // The workbook is opened here so that a file that is not a workbook fails now.
                    if (pack.Workbook.Worksheets != null)
                    {
                        return pack;
                    }
                }
            }
            catch
            {

            }
            return null;
        }
    }
}
