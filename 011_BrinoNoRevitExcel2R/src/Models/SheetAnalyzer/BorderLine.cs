/*
 * Holds one border segment between two Revit points, with its Excel border style, and compares
 * segments by position only.
 */
using BrinoNo.Revit.ExcelReader.Style;
using Autodesk.Revit.DB;
using BrinoNo.Geometry;

namespace BrinoNo.Revit.Excel2R.Models.SheetAnalyzer {
  public class BorderLine {
    public ExcelBorderStyle Style { get; set; }

    public XYZ SP { get; set; }

    public XYZ EP { get; set; }

    public bool AreEqual(BorderLine other) {
      if(other == null) {
        return false;
      }

      // Each endpoint must match one of the other's endpoints within 0.0001, so A→B equals B→A;
      // Style plays no part in the result.
      if((
        PointUtils.IsTwoPointsEqualByDoubleComparison(SP, other.SP, 0.0001) ||
        PointUtils.IsTwoPointsEqualByDoubleComparison(SP, other.EP, 0.0001)
        ) && (
        PointUtils.IsTwoPointsEqualByDoubleComparison(EP, other.EP, 0.0001) ||
        PointUtils.IsTwoPointsEqualByDoubleComparison(EP, other.SP, 0.0001)
        )) {
        return true;
      }

      return false;
    }
  }
}
