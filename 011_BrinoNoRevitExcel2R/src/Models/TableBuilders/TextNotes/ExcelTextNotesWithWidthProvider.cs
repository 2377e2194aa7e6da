/*
 * Creates one Revit text note per non-empty Excel cell in the given view and positions it by the
 * cell's horizontal and vertical alignment. Merged cells get only one note, from the first cell of
 * each range. Provide first creates every note and sets a width on wrapped cells. It then
 * regenerates the document, measures each wrapped note to get its real line count, and re-anchors
 * it. Finally it regenerates again and re-anchors all rotated (vertical) notes. ECell objects
 * carry the cell geometry and the mutable TextLinesCount that links these passes, and a progress
 * counter is reset before each pass.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using BrinoNo.Common;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Revit.ExcelReader.Servises;
using BrinoNo.Revit.ExcelReader.Style;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter;

namespace BrinoNo.Revit.Excel2R.Models.TableBuilders.TextNotes
{
    /// <summary>
    /// Turns a TableDrawSettings into the list of created text notes, or null when the user cancels
    /// or any step throws.
    /// </summary>
    public class ExcelTextNotesWithWidthProvider :
        IValueProvider<TableDrawSettings, List<Element>>
    {
        private readonly DocumentContainer _docH;
        private readonly IValueProvider<double, double> _lenghtConverter;
        private readonly IValueProvider<double, double> _heightConverter;
        /// <summary>
        /// Gives the inner padding for a font style; the position and width calculations scale and
        /// reuse it.
        /// </summary>
        private readonly IValueProvider<FontStyleExcel, double> _fontPaddingProvider;
        private readonly IValueProvider<Tuple<ECell, E2RFontRevitSizeInfo>, string> _textCorectionProvider;

        public XYZ _leftDir = new XYZ(1, 0, 0);
        /// <summary>
        /// Unit vector pointing down the sheet (negative Y), used to push rotated notes below their
        /// current anchor.
        /// </summary>
        public XYZ _topDir = new XYZ(0, -1, 0);

        public ExcelTextNotesWithWidthProvider(DocumentContainer docH,
                                               IValueProvider<Tuple<ECell, E2RFontRevitSizeInfo>, string> textCorectionProvider,
                                               IValueProvider<double, double> lenghtConverter,
                                               IValueProvider<double, double> heightConverter,
                                               IValueProvider<FontStyleExcel, double> fontPaddingProvider)
        {
            _docH = docH;
            _textCorectionProvider = textCorectionProvider;
            _lenghtConverter = lenghtConverter;
            _heightConverter = heightConverter;
            _fontPaddingProvider = fontPaddingProvider;
        }

        /// <summary>
        /// Runs three passes in a fixed order: creation, wrapped-text correction, then
        /// vertical-text correction. The second and third passes read bounding boxes and widths
        /// that exist only after the earlier notes are created and the document is regenerated.
        /// </summary>
        public List<Element> Provide(TableDrawSettings tableDrawSettings)
        {
            try
            {
                var sheetInfo = tableDrawSettings.SheetInfo;
                var stylesMapping = tableDrawSettings.StylesMapping;
                var view = tableDrawSettings.V.V;

                var textNotes = new List<Element>();

                // The progress total is the row count times the first row's cell count. An empty
                // Data collection makes ElementAt throw, which the catch below turns into a null
                // result.
                int max = sheetInfo.Data.Count() * sheetInfo.Data.ElementAt(0).Cells.Count();
                ProgressUtilities.InitCounter(max);

                int counter = 1;
                // Each tuple keeps the cell, its note and the font size info so that later passes
                // can recompute positions without looking up the font again.
                var wrappedTextNotes = new List<Tuple<ECell, TextNote, E2RFontRevitSizeInfo>>();
                var verticalTextNotes = new List<Tuple<ECell, TextNote, E2RFontRevitSizeInfo>>();

                foreach (var row in sheetInfo.Data)
                {
                    foreach (var c in row.Cells)
                    {
                        ProgressUtilities.SetComment($"{Localization.GetString("messageDrawingTextNotes")}, {counter}/{max}");
                        ProgressUtilities.IncrementProgressCounter();
                        counter++;

                        // Blank cells and the non-first cells of a merge range are skipped, but
                        // they still advance the progress counter above, so the count stays in
                        // step with max.
                        if (string.IsNullOrWhiteSpace(c.Cell.Text) || c.Cell.Merge && !c.Cell.IsFirstInMergeRange())
                            continue;

                        // Cancellation is checked only for cells that would produce a note.
                        // Returning null here also drops the list of notes created so far.
                        if (ProgressUtilities.WasTerminatedByUser())
                            return null;

                        // Finds the first font mapping whose caption equals the cell's font
                        // caption. If no mapping matches, or the mapped type element is null, the
                        // cell gets no note.
                        var fontMapping = stylesMapping.FontsMapping
                                                       .Find(x => x.Item1.FontCaption == c.Cell.FontStyle().FontCaption);

                        if (fontMapping?.Item2.FontElement == null)
                            continue;

                        var textNoteType = fontMapping.Item2.FontElement;


                        // This first anchor uses the cell's current TextLinesCount. Wrapped cells
                        // get their anchor recomputed after regeneration, once the real line count
                        // is known.
                        var lp = CalculateLp(c, fontMapping.Item2.RevitSizeInfo);
                        var options = CalculateTextNoteOptions(c, textNoteType);

                        var textNote = TextNote.Create(_docH.Doc, view.Id, lp, c.Text, options);

                        // Only wrapped notes get an explicit width. Vertical text is measured
                        // along the cell height because the note is rotated 90 degrees.
                        if (c.Cell.Wrap())
                        {
                            if (c.Cell.IsVerticalText())
                                textNote.Width = c.EntireCellHeightIfFt - CalculatePadding(c, fontMapping.Item2.RevitSizeInfo);
                            else
                                textNote.Width = c.EntireCellWidthInFt - CalculatePadding(c, fontMapping.Item2.RevitSizeInfo);

                            wrappedTextNotes.Add(Tuple.Create(c, textNote, fontMapping.Item2.RevitSizeInfo));
                        }

                        // Unwrapped vertical notes go straight to the vertical pass. Wrapped
                        // vertical ones are added only after their line count is corrected further
                        // down.
                        if (c.Cell.IsVerticalText() && !c.Cell.Wrap())
                            verticalTextNotes.Add(Tuple.Create(c, textNote, fontMapping.Item2.RevitSizeInfo));

                        textNotes.Add(textNote);
                    }
                }

                // Regeneration is needed here so that each note's bounding box reflects the width
                // just assigned and the line breaks it causes.
                if (!CollectionUtils.IsNullOrEmptyIList(wrappedTextNotes))
                {
                    ProgressUtilities.ProgressMargue();
                    ProgressUtilities.SetComment(Localization.GetString("messageRegeneratingDocument"));
                    _docH.RegenerateDocument();

                    var maxCorrectionsCount = wrappedTextNotes.Count();
                    var currentCorrectionCount = 1;

                    ProgressUtilities.InitCounter(maxCorrectionsCount);

                    foreach (var wrappedTextNote in wrappedTextNotes)
                    {
                        ProgressUtilities.SetComment($"{Localization.GetString("messageCorrectingTextPositions")}, {currentCorrectionCount}/{maxCorrectionsCount}");
                        ProgressUtilities.IncrementProgressCounter();
                        currentCorrectionCount++;

                        // The extent across the text lines is the box's Y span for normal text and
                        // its X span for rotated text.
                        var tBox = wrappedTextNote.Item2.GetBoundingBox(view);
                        var tbWidth = tBox.Min.DistanceTo(new XYZ(tBox.Min.X, tBox.Max.Y, 0));

                        if (wrappedTextNote.Item1.Cell.IsVerticalText())
                            tbWidth = tBox.Min.DistanceTo(new XYZ(tBox.Max.X, tBox.Min.Y, 0));

                        // The note type's LeaderOffsetSheet2x value is subtracted before dividing,
                        // so that only the line stack is counted.
                        tbWidth -= wrappedTextNote.Item2.TextNoteType.LeaderOffsetSheet2x();

                        // Convert.ToInt32 rounds to the nearest integer, with ties going to the
                        // even number. For example, an extent of 0.043 ft with OneLineH 0.01 gives
                        // 4.3, which becomes 4 lines.
                        wrappedTextNote.Item1.TextLinesCount = System.Convert.ToInt32(tbWidth / wrappedTextNote.Item3.OneLineH);

                        // Recomputes the anchor with the corrected TextLinesCount, which the
                        // center and bottom vertical offsets depend on.
                        var lp = CalculateLp(wrappedTextNote.Item1, wrappedTextNote.Item3);
                        wrappedTextNote.Item2.Coord = lp;

                        if (wrappedTextNote.Item1.Cell.IsVerticalText())
                            verticalTextNotes.Add(Tuple.Create(wrappedTextNote.Item1, wrappedTextNote.Item2, wrappedTextNote.Item3));
                    }
                }

                // Runs after the wrapped pass so that both wrapped and unwrapped rotated notes are
                // corrected against regenerated geometry.
                if (!CollectionUtils.IsNullOrEmptyIList(verticalTextNotes))
                {
                    ProgressUtilities.ProgressMargue();
                    ProgressUtilities.SetComment(Localization.GetString("messageRegeneratingDocument"));
                    _docH.RegenerateDocument();

                    var maxCorrectionsCount = verticalTextNotes.Count();
                    var currentCorrectionCount = 1;

                    ProgressUtilities.InitCounter(maxCorrectionsCount);

                    foreach (var verticalTextNote in verticalTextNotes)
                    {
                        ProgressUtilities.SetComment($"{Localization.GetString("messageCorrectingVerticalTestPosition")}, {currentCorrectionCount}/{maxCorrectionsCount}");
                        ProgressUtilities.IncrementProgressCounter();
                        currentCorrectionCount++;
                        CorrectVerticalTextPossition(verticalTextNote.Item1, verticalTextNote.Item2, verticalTextNote.Item3);
                    }
                }

                ProgressUtilities.SetStatus("");
                ProgressUtilities.SetComment("");

                return textNotes;

            }
            catch
            {
                // Any exception clears the progress text and returns null, the same result as a
                // user cancel.
                ProgressUtilities.SetStatus("");
                ProgressUtilities.SetComment("");

                return null;
            }
        }

        /// <summary>
        /// Every branch yields the same value: the font padding, doubled for horizontal text (one
        /// padding on each side) and single for vertical text. For example, a padding of 0.01 ft on
        /// a horizontal 1 ft cell leaves a wrap width of 0.98 ft.
        /// </summary>
        private double CalculatePadding(ECell eCell, E2RFontRevitSizeInfo revitSizeInfo)
        {
            double padding = 0;

            switch (eCell.Cell.HAllign())
            {
                case ExcelHorizontalAlignment.Fill:
                case ExcelHorizontalAlignment.CenterAcrossSelection:
                case ExcelHorizontalAlignment.DistributedIndent:
                case ExcelHorizontalAlignment.Justify:
                case ExcelHorizontalAlignment.Center:
                    padding = _fontPaddingProvider.Provide(eCell.Cell.FontStyle());

                    if (!eCell.Cell.IsVerticalText())
                        padding *= 2;
                    break;

                case ExcelHorizontalAlignment.Right:
                    padding = _fontPaddingProvider.Provide(eCell.Cell.FontStyle());

                    if (!eCell.Cell.IsVerticalText())
                        padding *= 2;
                    break;

                case ExcelHorizontalAlignment.General:
                default:
                    padding = _fontPaddingProvider.Provide(eCell.Cell.FontStyle());
                    if (!eCell.Cell.IsVerticalText())
                        padding *= 2;
                    break;
            }

            return padding;
        }

        /// <summary>
        /// Computes the insertion point from the cell's top-left point (LTP), in sheet feet with Y
        /// decreasing downward.
        /// </summary>
        private XYZ CalculateLp(ECell eCell, E2RFontRevitSizeInfo revitFontSizeInfo)
        {
            var lpX = eCell.LTP.X;
            var lpY = eCell.LTP.Y;

            // A negative indent counts as zero, so indentation can only shift text inward.
            int indent = eCell.Cell.Style.Indent < 0 ? 0 : eCell.Cell.Style.Indent;

            switch (eCell.Cell.HAllign())
            {
                case ExcelHorizontalAlignment.Fill:
                case ExcelHorizontalAlignment.CenterAcrossSelection:
                case ExcelHorizontalAlignment.DistributedIndent:
                case ExcelHorizontalAlignment.Justify:
                case ExcelHorizontalAlignment.Center:
                    // Center-like alignments anchor at the horizontal middle of the cell, matching
                    // the Center text alignment set in the note options.
                    lpX += eCell.EntireCellWidthInFt / 2;
                    break;

                case ExcelHorizontalAlignment.Right:
                    // For horizontal text the anchor is the right edge, moved inward by the
                    // padding and by the indent steps. Vertical text uses the raw right edge and
                    // is repositioned later.
                    if (!eCell.Cell.IsVerticalText())
                        lpX += eCell.EntireCellWidthInFt - _fontPaddingProvider.Provide(eCell.Cell.FontStyle()) -
                               CoefficientsConstants.indent * indent;
                    else
                        lpX += eCell.EntireCellWidthInFt;

                    break;

                case ExcelHorizontalAlignment.General:
                default:
                    // Left or General anchors move right by the indent steps plus one padding.
                    // Vertical text keeps the left edge here.
                    if (!eCell.Cell.IsVerticalText())
                        lpX += CoefficientsConstants.indent * indent + _fontPaddingProvider.Provide(eCell.Cell.FontStyle());

                    break;
            }

            // The cell height is negated because moving down the cell lowers Y.
            double width = eCell.EntireCellHeightIfFt * -1;

            switch (eCell.Cell.VAllign())
            {
                case ExcelVerticalAlignment.Center:
                case ExcelVerticalAlignment.Distributed:
                case ExcelVerticalAlignment.Justify:
                    lpY += width / 2;
                    // Drops to the cell's middle, then rises by half the text block height. For
                    // example, top Y 10, height 0.4, OneLineH 0.1 and 2 lines give 10 - 0.2 + 0.1
                    // = 9.9.
                    lpY += revitFontSizeInfo.OneLineH * eCell.TextLinesCount / 2;
                    break;

                case ExcelVerticalAlignment.Bottom:
                    lpY += width;
                    // Drops to the bottom edge, then rises by the full text block height. With the
                    // same numbers this gives 10 - 0.4 + 0.2 = 9.8.
                    lpY += revitFontSizeInfo.OneLineH * eCell.TextLinesCount;
                    break;

                case ExcelVerticalAlignment.Top:
                default:
                    break;
            }

            return new XYZ(lpX, lpY, 0);
        }

        /// <summary>
        /// Builds creation options from the type's Id and the computed alignment. Vertical cells
        /// also get a quarter-turn rotation.
        /// </summary>
        private TextNoteOptions CalculateTextNoteOptions(ECell eCell, TextNoteType textNoteType)
        {
            var res = new TextNoteOptions(textNoteType.Id);
            res.HorizontalAlignment = this.CalculateHorizontalAligment(eCell);

            if (eCell.Cell.IsVerticalText())
            {
                // PI/2 rotates the note 90 degrees counterclockwise, so its text reads from bottom
                // to top.
                res.Rotation = Math.PI / 2;
                res.KeepRotatedTextReadable = true;
            }

            return res;
        }

        /// <summary>
        /// Maps Excel alignment to the note's horizontal text alignment.
        /// </summary>
        private HorizontalTextAlignment CalculateHorizontalAligment(ECell eCell)
        {
            HorizontalTextAlignment horizontalAlignment = HorizontalTextAlignment.Left;

            // For rotated wrapped text the note's own horizontal axis runs up the cell. The Excel
            // vertical alignment therefore picks it: Bottom maps to Left (the start of the text),
            // Top maps to Right, and center-like values map to Center.
            if (eCell.Cell.IsVerticalText() && eCell.Cell.Wrap())
            {
                switch (eCell.VAllign)
                {
                    case ExcelVerticalAlignment.Center:
                    case ExcelVerticalAlignment.Distributed:
                    case ExcelVerticalAlignment.Justify:
                        horizontalAlignment = HorizontalTextAlignment.Center;
                        break;

                    case ExcelVerticalAlignment.Bottom:
                        horizontalAlignment = HorizontalTextAlignment.Left;
                        break;

                    case ExcelVerticalAlignment.Top:
                    default:
                        horizontalAlignment = HorizontalTextAlignment.Right;
                        break;
                }
            }
            else
            {
                // For all other cells, the horizontal alignment maps directly: the center-like
                // group maps to Center, Right to Right, and anything else to Left.
                switch (eCell.Cell.HAllign())
                {
                    case ExcelHorizontalAlignment.Fill:
                    case ExcelHorizontalAlignment.CenterAcrossSelection:
                    case ExcelHorizontalAlignment.DistributedIndent:
                    case ExcelHorizontalAlignment.Justify:
                    case ExcelHorizontalAlignment.Center:
                        horizontalAlignment = HorizontalTextAlignment.Center;
                        break;

                    case ExcelHorizontalAlignment.Right:
                        horizontalAlignment = HorizontalTextAlignment.Right;
                        break;

                    case ExcelHorizontalAlignment.General:
                    default:
                        horizontalAlignment = HorizontalTextAlignment.Left;
                        break;
                }
            }

            return horizontalAlignment;
        }

        /// <summary>
        /// Moves a rotated note to a point chosen by the ECell's VAllign property. The note's
        /// current Coord serves as the base in some branches.
        /// </summary>
        private void CorrectVerticalTextPossition(ECell c, TextNote textNote, E2RFontRevitSizeInfo revitFontSizeInfo)
        {
            XYZ lp = null;

            switch (c.VAllign)
            {
                case ExcelVerticalAlignment.Center:
                case ExcelVerticalAlignment.Distributed:
                case ExcelVerticalAlignment.Justify:
                    lp = this.RecalcualteForCenter(c, textNote, revitFontSizeInfo);
                    break;

                case ExcelVerticalAlignment.Bottom:
                    lp = this.RecalcualteForBottom(c, textNote, revitFontSizeInfo);
                    break;

                case ExcelVerticalAlignment.Top:
                default:
                    lp = this.RecalcualteForTop(c, textNote, revitFontSizeInfo);
                    break;
            }

            if (lp != null)
                textNote.Coord = lp;
        }

        /// <summary>
        /// For top alignment, the rotated text must end up hanging from the cell top with a padding
        /// gap. The padding is 0.75 of the font padding.
        /// </summary>
        private XYZ RecalcualteForTop(ECell c, TextNote textNote, E2RFontRevitSizeInfo revitFontSizeInfo)
        {
            var lp = textNote.Coord;
            double lpX = 0;
            double lpY = 0;

            double padding = _fontPaddingProvider.Provide(c.Cell.FontStyle()) * 0.75;

            switch (c.HAllign)
            {
                case ExcelHorizontalAlignment.Fill:
                case ExcelHorizontalAlignment.CenterAcrossSelection:
                case ExcelHorizontalAlignment.DistributedIndent:
                case ExcelHorizontalAlignment.Justify:
                case ExcelHorizontalAlignment.Center:
                    // The rotated lines stack along X, so centering subtracts half of
                    // TextLinesCount times OneLineH from the cell's X middle. For example, X 2,
                    // width 1, 3 lines of 0.1 give 2 + 0.5 - 0.15 = 2.35.
                    lpX = c.LTP.X + c.EntireCellWidthInFt / 2
                                  - revitFontSizeInfo.OneLineH * c.TextLinesCount / 2;

                    // A wrapped note is only shifted down by the padding. An unwrapped note also
                    // drops half its width, since its length runs along Y after rotation.
                    if (c.Cell.Wrap())
                        lpY = lp.Y - padding;
                    else
                        lpY = lp.Y - textNote.Width / 2 - padding;

                    return new XYZ(lpX, lpY, 0);

                case ExcelHorizontalAlignment.Right:
                    // Right alignment places the line stack flush against the cell's right edge
                    // and starts it one padding below the top.
                    lpX = c.LTP.X + c.EntireCellWidthInFt - revitFontSizeInfo.OneLineH * c.TextLinesCount;
                    lpY = c.LTP.Y - padding;

                    return new XYZ(lpX, lpY, 0);

                case ExcelHorizontalAlignment.General:
                case ExcelHorizontalAlignment.Left:
                default:
                    // Left-aligned notes keep X and move down by the padding. If unwrapped, they
                    // also move down by the note's own width.
                    if (c.Cell.Wrap())
                        return lp + _topDir * padding;
                    else
                        return lp + _topDir * (textNote.Width + padding);
            }
        }

        /// <summary>
        /// For center alignment, Y is set from the cell's vertical middle rather than from the
        /// current Coord, and the note width decides any offset.
        /// </summary>
        private XYZ RecalcualteForCenter(ECell c, TextNote textNote, E2RFontRevitSizeInfo revitFontSizeInfo)
        {
            var lp = textNote.Coord;
            double lpX = 0;
            double lpY = 0;

            switch (c.HAllign)
            {
                case ExcelHorizontalAlignment.Fill:
                case ExcelHorizontalAlignment.CenterAcrossSelection:
                case ExcelHorizontalAlignment.DistributedIndent:
                case ExcelHorizontalAlignment.Justify:
                case ExcelHorizontalAlignment.Center:
                    // Same X centering of the line stack as in the top case, with no Y offset by
                    // width, because center-aligned text is anchored at its middle.
                    lpX = c.LTP.X + c.EntireCellWidthInFt / 2
                                  - revitFontSizeInfo.OneLineH * c.TextLinesCount / 2;

                    lpY = c.LTP.Y - c.EntireCellHeightIfFt / 2;

                    return new XYZ(lpX, lpY, 0);

                case ExcelHorizontalAlignment.Right:
                    lpX = c.LTP.X + c.EntireCellWidthInFt - revitFontSizeInfo.OneLineH * c.TextLinesCount;

                    // For right alignment, an unwrapped note is raised by half its width from the
                    // cell middle.
                    if (c.Cell.Wrap())
                        lpY = c.LTP.Y - c.EntireCellHeightIfFt / 2;
                    else
                        lpY = c.LTP.Y - c.EntireCellHeightIfFt / 2 + textNote.Width / 2;

                    return new XYZ(lpX, lpY, 0);

                case ExcelHorizontalAlignment.General:
                case ExcelHorizontalAlignment.Left:
                default:
                    // For left alignment, X stays as created. An unwrapped note is lowered by half
                    // its width from the cell middle.
                    if (c.Cell.Wrap())
                        return new XYZ(lp.X, c.LTP.Y - c.EntireCellHeightIfFt / 2, 0);
                    else
                        return new XYZ(lp.X, c.LTP.Y - c.EntireCellHeightIfFt / 2 - textNote.Width / 2, 0);
            }
        }

        /// <summary>
        /// For bottom alignment, the rotated text must sit one padding above the cell bottom. The
        /// padding is again 0.75 of the font padding.
        /// </summary>
        private XYZ RecalcualteForBottom(ECell c, TextNote textNote, E2RFontRevitSizeInfo revitFontSizeInfo)
        {
            var lp = textNote.Coord;
            double lpX = 0;
            double lpY = 0;
            double padding = _fontPaddingProvider.Provide(c.Cell.FontStyle()) * 0.75;

            switch (c.HAllign)
            {
                case ExcelHorizontalAlignment.Fill:
                case ExcelHorizontalAlignment.CenterAcrossSelection:
                case ExcelHorizontalAlignment.DistributedIndent:
                case ExcelHorizontalAlignment.Justify:
                case ExcelHorizontalAlignment.Center:
                    lpX = c.LTP.X + c.EntireCellWidthInFt / 2
                                  - revitFontSizeInfo.OneLineH * c.TextLinesCount / 2;

                    // Starts at the bottom edge plus padding. An unwrapped center-aligned note is
                    // raised a further half of its width.
                    if (c.Cell.Wrap())
                        lpY = c.LTP.Y - c.EntireCellHeightIfFt + padding;
                    else
                        lpY = c.LTP.Y - c.EntireCellHeightIfFt + textNote.Width / 2 + padding;

                    return new XYZ(lpX, lpY, 0);

                case ExcelHorizontalAlignment.Right:
                    // The X rule matches the top case. An unwrapped note is raised by its full
                    // width above the bottom padding.
                    lpX = c.LTP.X + c.EntireCellWidthInFt - revitFontSizeInfo.OneLineH * c.TextLinesCount;

                    if (c.Cell.Wrap())
                        lpY = c.LTP.Y - c.EntireCellHeightIfFt + padding;
                    else
                        lpY = c.LTP.Y - c.EntireCellHeightIfFt + textNote.Width + padding;

                    return new XYZ(lpX, lpY, 0);

                case ExcelHorizontalAlignment.General:
                case ExcelHorizontalAlignment.Left:
                default:
                    // Left alignment keeps X and anchors at the bottom padding line, whether or
                    // not the text wraps.
                    return new XYZ(lp.X, c.LTP.Y - c.EntireCellHeightIfFt + padding, 0);
            }
        }
    }
}
