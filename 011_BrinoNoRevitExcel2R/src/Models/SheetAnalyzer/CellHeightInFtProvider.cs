/*
 * Computes a cell's drawn height in feet by passing Excel row heights through an injected
 * converter, summing over a merged range when the cell starts one.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.Excel2R.Models.SheetAnalyzer {
  public class CellHeightInFtProvider: IValueProvider<EReaderRange, double> {
    private IValueProvider<double, double> _heightConverter;
    private ElementExtentions.DocumentContainer _docH;

    public CellHeightInFtProvider(ElementExtentions.DocumentContainer docH, IValueProvider<double, double> heightConverter) {
      _docH = docH;
      _heightConverter = heightConverter;
    }

    public double Provide(EReaderRange cell) {
      // Only the first cell of a merge gets the summed height; other merged cells fall through and
      // get just their own row's converted height.
      if(cell.IsMerged() && cell.IsFirstInMergeRange()) {
        double res = 0d;

        foreach(ERow mergedCell in cell.MergedRangeInfo()) {

          // Hidden and zero-height rows add nothing. For example, rows of 15, 0 and 20 give
          // converter(15) + converter(20).
          if(mergedCell.Row.Hidden || mergedCell.Row.Height.IsDoublesEqual(0)) {
            continue;
          }

          res += _heightConverter.Provide(mergedCell.Row.Height);
        }

        return res;
      }

      return _heightConverter.Provide(cell.Worksheet.Row(cell.Start.Row).Height);
    }
  }
}
