/*
 * Groups a cell's border segments into six lists, BstyleB, BstyleT, BstyleL, BstyleR, BstyleDU and
 * BstyleDD, each starting empty. AllLines joins them into one list.
 */
using System.Collections.Generic;

namespace BrinoNo.Revit.Excel2R.Models.SheetAnalyzer {
  public class CellBorder {
    /// <summary>
    /// Builds a new list on every read, in the order B, T, L, R, DU, DD, and skips any list set to
    /// null; adding to the result leaves the stored lists unchanged.
    /// </summary>
    public List<BorderLine> AllLines {
      get {
        List<BorderLine> res = new List<BorderLine>();

        if(BstyleB != null) {
          res.AddRange(BstyleB);
        }

        if(BstyleT != null) {
          res.AddRange(BstyleT);
        }

        if(BstyleL != null) {
          res.AddRange(BstyleL);
        }

        if(BstyleR != null) {
          res.AddRange(BstyleR);
        }

        if(BstyleDU != null) {
          res.AddRange(BstyleDU);
        }

        if(BstyleDD != null) {
          res.AddRange(BstyleDD);
        }

        return res;
      }
    }

    /// <summary>
    /// The setters accept null, and AllLines then treats that side as having no lines.
    /// </summary>
    public List<BorderLine> BstyleB { get; set; } = new List<BorderLine>();

    public List<BorderLine> BstyleT { get; set; } = new List<BorderLine>();

    public List<BorderLine> BstyleL { get; set; } = new List<BorderLine>();

    public List<BorderLine> BstyleR { get; set; } = new List<BorderLine>();

    public List<BorderLine> BstyleDU { get; set; } = new List<BorderLine>();

    public List<BorderLine> BstyleDD { get; set; } = new List<BorderLine>();
  }
}
