/*
 * Creates a Revit filled region in the drafting view for each coloured cell of the sheet, walking
 * every row and cell while reporting progress. Merged ranges are drawn once, from their first
 * cell, using the outline ECell builds. The colour string becomes a Revit Color and then a
 * FilledRegionType through FillRegionTypeProvider. User cancellation or any exception returns null
 * instead of a list.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using BrinoNo.Revit.Excel2R.Providers.FillRegions;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Geometry;
using BrinoNo.ElementExtentions;

using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using BrinoNo.ElementUtils.ColorUtilities;

namespace BrinoNo.Revit.Excel2R.Models.TableBuilders.FillRegionsBuilder {
  public class FillRegionsProvider : IValueProvider<TableDrawSettings, List<Element>> {
    private DocumentContainer _docH;
    private IValueProvider<double, double> _lenghtConverter;
    private IValueProvider<double , double> _heightConverter;
    private IValueProvider<Autodesk.Revit.DB.Color, FilledRegionType> _fillRegionTypeProvider;

    public FillRegionsProvider(
      DocumentContainer docH,
      IValueProvider<double, double> lenghtConverter,
      IValueProvider<double, double> heightConverter) {

      _docH = docH;

      _lenghtConverter = lenghtConverter;

      _heightConverter = heightConverter;

      _fillRegionTypeProvider = new FillRegionTypeProvider(_docH);
    }

    public List<Element> Provide(TableDrawSettings tableDrawSettings) {
      try {
        ESheetInfo sheetInfo = tableDrawSettings.SheetInfo;
        StylesMappingInfo stylesMapping = tableDrawSettings.StylesMapping;
        View viewForDrafting = tableDrawSettings.V.V;

        List<Element> res = new List<Element>();

        // The total assumes every row has as many cells as the first; for example, 20 rows of 8
        // cells give 160. An empty Data throws in ElementAt(0), and the catch turns that into
        // null.
        int totalTransactionCount = (sheetInfo.Data.Count() * sheetInfo.Data.ElementAt(0).Cells.Count());

        ProgressUtilities.InitCounter(totalTransactionCount, false);

        // Starts at 1 so the first cell shows as 1/160, not 0/160.
        int currentTransactionCount = 1;

        foreach(ERow eRow in sheetInfo.Data) {

          foreach(ECell eCell in eRow.Cells) {
            ProgressUtilities.SetComment($"{Ac.Mui.Localization.GetString("messageDrawingFillRegions")}, {currentTransactionCount}/{totalTransactionCount}", false);

            ProgressUtilities.IncrementProgressCounter(false);

            currentTransactionCount++;

            // Checked for every cell before any skip, so cancelling works even across unfilled
            // cells.
            if(ProgressUtilities.WasTerminatedByUser()) {
              return null;
            }

            if(!eCell.Cell.HasFillColor()) {
              continue;
            }

            // Later cells of a merge are skipped, so each merged range yields at most one region.
            if(eCell.Cell.Merge && !eCell.Cell.IsFirstInMergeRange()) {
              continue;
            }

            CellFillRegion cellFillRegion = eCell.FillRegion;

            if(cellFillRegion == null) {
              continue;
            }

            Autodesk.Revit.DB.Color revitColor = RevitColorUtils.GenerateRevitColor(cellFillRegion.Color);

            // Colours that cannot be converted, or that get no region type, are skipped without
            // creating anything.
            if(revitColor == null) {
              continue;
            }

            FilledRegionType currentFilledRegionStyle = _fillRegionTypeProvider.Provide(revitColor);

            if(currentFilledRegionStyle == null) {
              continue;
            }

            List<CurveLoop> resCurveLoops = new List<CurveLoop>();
            // All edges go into one CurveLoop, which needs each curve to start where the previous
            // one ended; the Left, Top, Right, Bottom order gives that.
            CurveLoop oppenedCLs = new CurveLoop();

            foreach(BorderLine filePoint in cellFillRegion.AllLines) {
              oppenedCLs.Append(LineUtils.NewLineBound(filePoint.SP, filePoint.EP));
            }

            resCurveLoops.Add(oppenedCLs);

            FilledRegion currentFilledRegion = FilledRegion.Create(
              _docH.Doc,
              currentFilledRegionStyle.Id,
              viewForDrafting.Id,
              resCurveLoops
            );

            res.Add(currentFilledRegion);
          }
        }
        
        // Clears the progress text on success; the catch path below clears it the same way.
        ProgressUtilities.SetStatus("");
        ProgressUtilities.SetComment("", false);

        return res;
      } catch { }

      ProgressUtilities.SetStatus("");
      ProgressUtilities.SetComment("", false);

      return null;
    }
  }
}
