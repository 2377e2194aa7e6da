/*
 * Collects a table's border segments into vertical, horizontal and two diagonal lists, each
 * starting empty, and AllLines joins them.
 */
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using System.Collections.Generic;

namespace BrinoNo.Revit.Excel2R.Models.TableBuilders.LinesBuilder {

  public class LinesCollection {
    /// <summary>
    /// Builds a new list on each read, ordered VerticalLines, HorizontaLines, DiagonalUpLines,
    /// DiagonalDownLines, skipping null lists; changes to it do not reach the stored lists.
    /// </summary>
    public List<BorderLine> AllLines {
      get {
        List<BorderLine> res = new List<BorderLine>();

        if(VerticalLines != null) {
          res.AddRange(VerticalLines);
        }

        if(HorizontaLines != null) {
          res.AddRange(HorizontaLines);
        }

        if(DiagonalUpLines != null) {
          res.AddRange(DiagonalUpLines);
        }

        if(DiagonalDownLines != null) {
          res.AddRange(DiagonalDownLines);
        }

        return res;
      }
    }

    public List<BorderLine> VerticalLines { get; set; } = new List<BorderLine>();

    public List<BorderLine> HorizontaLines { get; set; } = new List<BorderLine>();

    public List<BorderLine> DiagonalUpLines { get; set; } = new List<BorderLine>();

    public List<BorderLine> DiagonalDownLines { get; set; } = new List<BorderLine>();
  }
}
