using BrinoNo.Common.ValueProviders.Interfaces;
using System.Collections.Generic;

namespace BrinoNo.Revit.ExcelReader.DataAccess
{
    /// <summary>
    /// The worksheets of the workbook at a path; null when the file cannot be read.
    /// </summary>
    public class EReaderSheetsProvider : IValueProvider<string, List<EReaderWsheet>>
    {
        private IValueProvider<string, EReaderPack> _reader;
        private IValueProvider<EReaderPack, List<EReaderWsheet>> _sheetsCollector;

        public EReaderSheetsProvider(IValueProvider<string, EReaderPack> reader, IValueProvider<EReaderPack, List<EReaderWsheet>> sheetsCollector)
        {
            _reader = reader;
            _sheetsCollector = sheetsCollector;
        }

        /// <summary>
        /// Null comes only from the reader; the collector's result is returned as it is.
        /// </summary>
        public List<EReaderWsheet> Provide(string filePath)
        {
            var pack = _reader.Provide(filePath);
            // Stopping here means the sheets collector never receives a null pack.
            if (pack == null)
            {
                return null;
            }
            return _sheetsCollector.Provide(pack);
        }
    }
}
