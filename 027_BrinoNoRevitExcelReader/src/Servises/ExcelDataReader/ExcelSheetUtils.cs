/*
 * Reads sheet metrics from an EReaderWsheet: column and row counts from the span of its used
 * Dimension range, and the zoom scale with 100 as fallback. Each metric has a by-name overload
 * that looks the sheet up in the workbook and delegates to the worksheet overload.
 */
using OfficeOpenXml;

using BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter;

namespace BrinoNo.Revit.ExcelReader.Servises.ExcelDataReader
{
    public class ExcelSheetUtils
    {
        /// <summary>
        /// Возвращает кол-во столбцов в определенном EnxcelWorksheet
        /// </summary>
        public static int GetColumnCountFromExcelSheet(EReaderPack ep, string sheet)
        {
            EReaderWsheet ws = ep.Workbook.Worksheets[sheet];
            return GetColumnCountFromExcelSheet(ws);
        }
        /// <summary>
        /// Возвращает кол-во столбцов в определенном EnxcelWorksheet
        /// </summary>
        public static int GetColumnCountFromExcelSheet(EReaderWsheet ws)
        {
            int startCol = ws.Dimension.Start.Column;
            int endCol = ws.Dimension.End.Column;
            // Inclusive span: a used range B3:E10 gives 5 - 2 + 1 = 4 columns.
            int num = endCol - startCol + 1;
            return num;
        }
        /// <summary>
        /// Возвращает кол-во строк в определенном EnxcelWorksheet
        /// </summary>
        public static int GetRowCountFromExcelSheet(EReaderPack ep, string sheet)
        {
            EReaderWsheet ws = ep.Workbook.Worksheets[sheet];
            return GetRowCountFromExcelSheet(ws);
        }
        /// <summary>
        /// Возвращает кол-во строк в определенном EnxcelWorksheet
        /// </summary>
        public static int GetRowCountFromExcelSheet(EReaderWsheet ws)
        {
            int startRow = ws.Dimension.Start.Row;
            int endRow = ws.Dimension.End.Row;
            // Same inclusive span for rows: B3:E10 gives 10 - 3 + 1 = 8.
            int num = endRow - startRow + 1;
            return num;
        }
        /// <summary>
        /// Получить отношение листа
        /// </summary>
        public static int GetZoomFromExcelSheet(EReaderPack ep, string sheet)
        {
            // A missing sheet, or any exception during the lookup, returns the default 100.
            int zoomRatio = 100;
            try
            {
                EReaderWsheet ws = ep.Workbook.Worksheets[sheet];
                if (ws != null)
                {
                    zoomRatio = GetZoomFromExcelSheet(ws);
                }
            }
            catch { }
            return zoomRatio;
        }
        /// <summary>
        /// Получить отношение листа
        /// </summary>
        public static int GetZoomFromExcelSheet(EReaderWsheet ws)
        {
            int zoomRatio = 100;
            try
            {
                // Negative zoom falls back to 100; zero and positive values pass through
                // unchanged, and an exception also yields 100.
                if (ws.View.ZoomScale < 0)
                {
                    zoomRatio = 100;
                }
                else
                {
                    zoomRatio = ws.View.ZoomScale;
                }
            }
            catch { }
            return zoomRatio;

        }
    }
}
