/*
 * Models one analysed spreadsheet cell placed in a Revit view: its four corner points, its parent
 * row and column, and the underlying range. Width and Height report raw Excel sizes, summed over a
 * merge, while the InFt and padding properties are assigned from outside. FillRegion is built
 * lazily from the corners when the range has a fill colour.
 */
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.ExcelReader.Style;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Excel2R.Models.SheetAnalyzer {
  public class ECell {
    private CellBorder _border;
    private CellFillRegion _fillRegion;
    private string _text;

    /// <summary>
    /// Corner points, named as they stand; CalculateFillRegion reads all four, so they must be set
    /// before FillRegion is first read, because the result is cached.
    /// </summary>
    public XYZ LTP { get; set; }

    public XYZ LBP { get; set; }

    public XYZ RTP { get; set; }

    public XYZ RBP { get; set; }



    public ERow ParentRow { get; set; }

    public EReaderCol Column { get; set; }

    public double ColumnWidthInFt { get; set; }

    public double CellFontSidePadding { get; set; }

    public EReaderRange Cell { get; set; }

    public bool IsMerged { get; set; }

    private int _textLinesCount = 1;

    public string Value => Cell.Value?.ToString();

    public int TextLinesCount { get => _textLinesCount; set => _textLinesCount = value; }

    /// <summary>
    /// A null, empty or whitespace override falls back to the range's own Text, so setting Text to
    /// an empty string restores it.
    /// </summary>
    public string Text {
      get {
        if(string.IsNullOrWhiteSpace(_text)) {
          return Cell.Text;
        }

        return _text;
      }
      set {
        _text = value;
      }
    }

    public double Width {
      get {
        // Unlike the width provider, this sums for any merged cell, not only the first, and adds
        // no conversion or padding; only the first row of the merge is read.
        if(Cell.IsMerged()) {
          double res = 0d;

          foreach(ERow mergedRow in Cell.MergedRangeInfo()) {
            foreach(ECell mergedCell in mergedRow.Cells) {
              if(mergedCell.Column.Hidden || mergedCell.Column.Width.IsDoublesEqual(0)) {
                continue;
              }

              res += mergedCell.Column.Width;
            }

            break;
          }

          return res;
        }

        return Column.Width;
      }
    }

    public double Height {
      get {
        // Sums the visible, non-zero row heights of the merge for any merged cell; a cell outside
        // a merge uses its parent row's height.
        if(Cell.IsMerged()) {
          double res = 0d;

          foreach(ERow mergedCell in Cell.MergedRangeInfo()) {

            if(mergedCell.Row.Hidden || mergedCell.Row.Height.IsDoublesEqual(0)) {
              continue;
            }

            res += mergedCell.Row.Height;
          }

          return res;
        }

        return ParentRow.Row.Height;
      }
    }

    public double EntireCellWidthInFt { get; set; }

    public double EntireCellHeightIfFt { get; set; }


    public ExcelVerticalAlignment VAllign => Cell.VAllign();

    public ExcelHorizontalAlignment HAllign => Cell.HAllign();

    public CellFillRegion FillRegion {
      get {
        // A computed outline is cached; a cell without fill colour yields null, which is not
        // cached, so it is recalculated on each read.
        if(_fillRegion == null) {
          _fillRegion = CalculateFillRegion();
        }

        return _fillRegion;
      }
      set {
        _fillRegion = value;
      }
    }

    private CellFillRegion CalculateFillRegion() {
      CellFillRegion res = null;

      if(Cell.HasFillColor()) {
        res = new CellFillRegion();
        res.Color = Cell.FillColor();
        // Edges run LBP→LTP, LTP→RTP, RTP→RBP and RBP→LBP, so each ends where the next starts and
        // the last returns to the first point.
        res.Left = new BorderLine {
          SP = LBP,
          EP = LTP
        };
        res.Top = new BorderLine {
          SP = LTP,
          EP = RTP
        };
        res.Right = new BorderLine {
          SP = RTP,
          EP = RBP
        };
        res.Bottom = new BorderLine {
          SP = RBP,
          EP = LBP
        };
      }

      return res;
    }
  }
}
