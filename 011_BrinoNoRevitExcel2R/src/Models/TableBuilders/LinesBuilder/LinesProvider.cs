/*
 * Turns the border lines of an analyzed sheet into detail curves in a Revit view. Provide asks a
 * SheetLinesExtractor for every border segment and builds a bound line for each. It groups those
 * lines by Excel border style, dropping lines that match an existing one in either direction. It
 * then creates one detail curve per remaining line and applies the line style mapped to its border
 * style. A shared progress counter is set up, advanced and cleared along the way, and a user
 * cancellation check ends the work with a null result.
 */
namespace BrinoNo.Revit.Excel2R.Models.TableBuilders.LinesBuilder
{
    using Ac.Mui;
    using BrinoNo.Common.ValueProviders.Interfaces;
    using BrinoNo.ElementExtentions;
    using BrinoNo.Geometry;
    using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
    using BrinoNo.Revit.ExcelReader.Style;
    using BrinoNo.Revit.Extentions;
    using Autodesk.Revit.DB;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class LinesProvider : IValueProvider<
        TableDrawSettings, List<Element>>
    {
        /// <summary>
        /// Gives access to the active UI document, whose Create API makes the detail curves.
        /// </summary>
        private DocumentContainer _docH;
        private IValueProvider<double, double> _lenghtConverter;
        private IValueProvider<double, double> _heightConverter;
        /// <summary>
        /// Built in the constructor rather than passed in, so each LinesProvider has its own
        /// SheetLinesExtractor.
        /// </summary>
        private IValueProvider<ESheetInfo, LinesCollection> _sheetLinesExtractor;

        public LinesProvider(
            DocumentContainer docH,
            IValueProvider<double, double> lenghtConverter,
            IValueProvider<double, double> heightConverter)
        {
            _docH = docH;
            _lenghtConverter = lenghtConverter;
            _heightConverter = heightConverter;

            _sheetLinesExtractor = new SheetLinesExtractor();
        }

        /// <summary>
        /// Returns the created detail curves. It returns null if the user cancels or the extractor
        /// returns no lines collection, and the curves made so far if any exception is thrown.
        /// </summary>
        public List<Element> Provide(TableDrawSettings tableDrawSettings)
        {
            var elements = new List<Element>();
            try
            {
                var sheetInfo = tableDrawSettings.SheetInfo;

                var borderLines = _sheetLinesExtractor.Provide(sheetInfo);
                if (borderLines != null)
                {
                    var styleMapping = tableDrawSettings.StylesMapping;
                    var revitView = tableDrawSettings.V.V;

                    // Keyed by border style so the mapped line style is looked up once per style;
                    // each list keeps only distinct curves.
                    Dictionary<ExcelBorderStyle, List<Curve>> lineList = new Dictionary<ExcelBorderStyle, List<Curve>>();

                    var lineListCount = borderLines.AllLines.Count();

                    // The counter is sized to the raw segment count, before duplicates are
                    // removed, and is advanced only in the first loop.
                    BrinoNo.Revit.Extentions.Utilities.ProgressUtilities.InitCounter(lineListCount, false);

                    int counter = 1;
                    foreach (var Line in borderLines.AllLines)
                    {
                        BrinoNo.Revit.Extentions.Utilities.ProgressUtilities.SetComment
                            ($"{Localization.GetString("messageDrawingBorders")}, {counter}/{lineListCount}", false);
                        BrinoNo.Revit.Extentions.Utilities.ProgressUtilities.IncrementProgressCounter(false);
                        counter++;

                        // Checked once per segment and again per curve in the second loop; a
                        // cancel returns null immediately.
                        if (BrinoNo.Revit.Extentions.Utilities.ProgressUtilities.WasTerminatedByUser())
                        {
                            return null;
                        }
                        // Segments for which no line is built are skipped.
                        var line = Line.SP.NewLineBound(Line.EP);

                        if (line != null)
                        {
                            if (!lineList.ContainsKey(Line.Style))
                            {
                                lineList.Add(Line.Style, new List<Curve>());
                            }
                            // Two lines with swapped endpoints count as the same within a
                            // tolerance of 0.0001. The check scans the whole list for that style,
                            // so n lines of one style take about n²/2 comparisons.
                            if (!lineList[Line.Style].Any(l => l.IsCurvesEqualAnyDirection(line, 0.0001)))
                            {
                                lineList[Line.Style].Add(line);
                            }
                        }
                    }

                    foreach (var item in lineList)
                    {
                        // Uses the first mapping pair whose Excel style equals this key. If there
                        // is no mapping or no style element, the curve keeps whatever line style
                        // NewDetailCurve gave it.
                        var curveStyle = styleMapping?.LinesMapping?.FirstOrDefault(x => x.Item1 == item.Key)?.Item2?.StyleElement;

                        foreach (var curve in item.Value)
                        {
                            if (BrinoNo.Revit.Extentions.Utilities.ProgressUtilities.WasTerminatedByUser())
                            {
                                return null;
                            }
                            // Each curve becomes a view-specific detail curve in the view taken
                            // from the settings.
                            var l = _docH.ActiveUiDocument.Document.Create.NewDetailCurve(revitView, curve);
                            if (curveStyle != null)
                            {
                                l.LineStyle = curveStyle;
                            }
                            elements.Add(l);
                        }
                    }

                    // Clears the progress text before returning the full list.
                    BrinoNo.Revit.Extentions.Utilities.ProgressUtilities.SetStatus("");
                    BrinoNo.Revit.Extentions.Utilities.ProgressUtilities.SetComment("", false);

                    return elements;
                }
            }
            catch
            {
                // Any exception ends the run but keeps the curves already created in the returned
                // list.
                BrinoNo.Revit.Extentions.Utilities.ProgressUtilities.SetStatus("");
                BrinoNo.Revit.Extentions.Utilities.ProgressUtilities.SetComment("", false);
                return elements;
            }
            // Reached only when the extractor returned null.
            BrinoNo.Revit.Extentions.Utilities.ProgressUtilities.SetStatus("");
            BrinoNo.Revit.Extentions.Utilities.ProgressUtilities.SetComment("", false);
            return null;
        }

        private List<List<Curve>> GroupCurvesByDir(List<Curve> value)
        {
            var result = new List<Tuple<Curve, List<Curve>>>();
            foreach (var item in value)
            {
                var r = result.FirstOrDefault(x => x.Item1.ArePointsOnCurve(item.GetEndPoints()));

                if (r != null)
                {
                    r.Item2.Add(item);
                }
                else
                {
                    var it = item.Clone();
                    it.MakeUnbound();

                    result.Add(Tuple.Create(
                        it,
                        new List<Curve>() { item }
                        ));
                }
            }
            var final = result.Select(x => x.Item2).ToList();
            return final;
        }
    }
}
