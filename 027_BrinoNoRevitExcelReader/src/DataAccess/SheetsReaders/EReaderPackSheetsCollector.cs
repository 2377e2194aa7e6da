using BrinoNo.Common.ValueProviders.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.ExcelReader.DataAccess.SheetsReaders
{
    /// <summary>
    /// The worksheets of a read workbook in tab order.
    /// </summary>
    public class EReaderPackSheetsCollector : IValueProvider<EReaderPack, List<EReaderWsheet>>
    {
        public List<EReaderWsheet> Provide(EReaderPack pack)
        {
            return pack?.Workbook.Worksheets.ToList();
        }
    }
}
