/*
 * Describes a cell's fill: a colour string and up to four edge segments that together outline the
 * cell.
 */
using System.Collections.Generic;

namespace BrinoNo.Revit.Excel2R.Models.SheetAnalyzer {
  public class CellFillRegion {
    public string Color { get; set; }

    public BorderLine Left { get; set; }

    public BorderLine Top { get; set; }

    public BorderLine Right { get; set; }

    public BorderLine Bottom { get; set; }

    /// <summary>
    /// Returns edges in Left, Top, Right, Bottom order and skips null ones; callers append them to
    /// a curve loop, so this order must chain each end to the next start.
    /// </summary>
    public List<BorderLine> AllLines {
      get {
        List<BorderLine> res = new List<BorderLine>();

        if(Left != null) {
          res.Add(Left);
        }

        if(Top != null) {
          res.Add(Top);
        }

        if(Right != null) {
          res.Add(Right);
        }

        if(Bottom != null) {
          res.Add(Bottom);
        }

        return res;
      }
    }
  }
}
