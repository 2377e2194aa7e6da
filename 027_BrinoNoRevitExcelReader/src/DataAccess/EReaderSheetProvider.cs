using BrinoNo.Common.ValueProviders.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.ExcelReader.DataAccess
{
    /// <summary>
    /// One worksheet, found by name in the workbook at a path, read anew on every call; null when the
    /// file cannot be read or has no such sheet.
    /// </summary>
    public class EReaderSheetProvider : IValueProvider<FileAndSheetName, EReaderWsheet>
    {
        private IValueProvider<string, List<EReaderWsheet>> _sheetsProvider;

        public EReaderSheetProvider(IValueProvider<string, List<EReaderWsheet>> sheetsProvider)
        {
            _sheetsProvider = sheetsProvider;
        }

        public EReaderWsheet Provide(FileAndSheetName item)
        {
            if (item == null)
            {
                return null;
            }
            var sheets = _sheetsProvider.Provide(item.FilePath);
            return sheets?.FirstOrDefault(x => string.Equals(x.Name, item.SheetName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
