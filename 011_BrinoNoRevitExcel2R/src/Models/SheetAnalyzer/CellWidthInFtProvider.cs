/*
 * Computes a cell's drawn width in feet. Each column's Excel width goes through an injected length
 * converter, and a padding derived from the column's font style is added. The first cell of a
 * merged range sums this over the range's columns, while any other cell uses its own column.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.Excel2R.Models.SheetAnalyzer {
  public class CellWidthInFtProvider: IValueProvider<EReaderRange, double> {
    private IValueProvider<double, double> _lenghtConverter;
    private IValueProvider<FontStyleExcel, double> _fontSidePaddingInFtProvider;
    private ElementExtentions.DocumentContainer _docH;

    public CellWidthInFtProvider(
      ElementExtentions.DocumentContainer docH,
      IValueProvider<double, double> lenghtConverter,
      IValueProvider<FontStyleExcel, double> fontSidePaddingInFtProvider) {
      _docH = docH;
      _lenghtConverter = lenghtConverter;
      _fontSidePaddingInFtProvider = fontSidePaddingInFtProvider;
    }

    public double Provide(EReaderRange cell) {
      if(cell.IsMerged() && cell.IsFirstInMergeRange()) {
        double res = 0d;

        // The break stops the outer loop after the first row, so the merged columns are read from
        // that row's cells only.
        foreach(ERow mergedRow in cell.MergedRangeInfo()) {
          foreach(ECell mergedCell in mergedRow.Cells) {
            // Hidden or zero-width columns add neither width nor padding. For example, visible
            // widths 10 and 12 give converter(10) + converter(12) + two paddings.
            if(mergedCell.Column.Hidden || mergedCell.Column.Width.IsDoublesEqual(0)) {
              continue;
            }

            res += _lenghtConverter.Provide(mergedCell.Column.Width) + 
              _fontSidePaddingInFtProvider.Provide(mergedCell.Column.FontStyle());
          }

          break;
        }

        return res;
      }
  
      return _lenghtConverter.Provide(cell.Worksheet.Column(cell.Start.Column).Width) + 
        _fontSidePaddingInFtProvider.Provide(cell.Worksheet.Column(cell.Start.Column).FontStyle());
    }
  }
}
