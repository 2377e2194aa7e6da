/*
 * Turns an analysed Excel sheet into Revit text notes in a view, one note for each non-blank cell
 * or merged range whose font maps to a TextNoteType. Provide walks every cell and gets wrapped
 * text from the injected text-correction provider. It computes the insertion point with
 * CalculateLp and the alignment and rotation with CalculateTextNoteOptions, then creates the note.
 * Notes for vertical text are collected, and after the document is regenerated
 * CorrectVerticalTextPossition moves them using each note's measured Width. Both passes report
 * progress through ProgressUtilities, and cancellation or any exception yields null instead of a
 * list.
 */
using Ac.Mui;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Geometry;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Revit.ExcelReader.Servises;
using BrinoNo.Revit.ExcelReader.Style;
using BrinoNo.Revit.UnitUtilities;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.Excel2R.Models.TableBuilders.TextNotes
{
    public class ExcelTextNotesWithTextRewrapProvider : IValueProvider<TableDrawSettings, List<Element>>
    {
        public XYZ _leftDir = new XYZ(1, 0, 0);
        /// <summary>
        /// Unit vector pointing down the view (negative Y), matching cell coordinates that run
        /// downward from LTP; RecalcualteForTop moves top-aligned vertical notes along it by the
        /// note's Width.
        /// </summary>
        public XYZ _topDir = new XYZ(0, -1, 0);

        private DocumentContainer _docH;
        private IValueProvider<double, double> _lenghtConverter;
        private IValueProvider<double, double> _heightConverter;
        private IValueProvider<FontStyleExcel, double> _fontPaddingProvider;
        private IValueProvider<Tuple<ECell, E2RFontRevitSizeInfo>, string> _textCorectionProvider;

        public ExcelTextNotesWithTextRewrapProvider(
            DocumentContainer docH,
            IValueProvider<Tuple<ECell, E2RFontRevitSizeInfo>, string> textCorectionProvider,
            IValueProvider<double, double> lenghtConverter,
            IValueProvider<double, double> heightConverter,
            IValueProvider<FontStyleExcel, double> fontPaddingProvider
            )
        {
            _docH = docH;
            _textCorectionProvider = textCorectionProvider;

            _lenghtConverter = lenghtConverter;
            _heightConverter = heightConverter;
            _fontPaddingProvider = fontPaddingProvider;
        }

        /// <summary>
        /// Returns the created notes in cell order, or null if the user cancels or any step throws;
        /// status and comment are cleared on both the normal and the exception path, and notes
        /// created before a failure are not returned.
        /// </summary>
        public List<Element> Provide(TableDrawSettings tableDrawSettings)
        {
            try
            {
                ESheetInfo sheetInfo = tableDrawSettings.SheetInfo;
                StylesMappingInfo stilesMapping = tableDrawSettings.StylesMapping;
                View V = tableDrawSettings.V.V;

                List<Element> result = new List<Element>();

                //Total cells (for determine snakebar length)
                int TotalCells = sheetInfo.Data.Count() * sheetInfo.Data.ElementAt(0).Cells.Count();
                // The progress total is the row count times the cell count of the first row, so it
                // is exact only when all rows are equally long; an empty Data makes ElementAt(0)
                // throw, and the catch turns that into null.
                ProgressUtilities.InitCounter(TotalCells, showOld: false);
                int CellNum = 1; // Current Cell

                List<Tuple<ECell, TextNote, E2RFontRevitSizeInfo>> verticalTextNotes = new List<Tuple<ECell, TextNote, E2RFontRevitSizeInfo>>();

                //Write text notes
                foreach (ERow row in sheetInfo.Data)
                {
                    foreach (ECell item in row.Cells)
                    {
                        ProgressUtilities.SetComment($"{Localization.GetString("messageDrawingTextNotes")}" + $", {CellNum}/{TotalCells}", showOld: false);
                        ProgressUtilities.IncrementProgressCounter(showOld: false);
                        CellNum++;

                        // Blank cells are skipped, and within a merged range only the first cell
                        // qualifies, so a merged range yields a single note.
                        if (!string.IsNullOrWhiteSpace(item.Cell.Text) && (!item.Cell.Merge || item.Cell.IsFirstInMergeRange()))
                        {
                            // Cancellation is checked only for cells that would get a note, and it
                            // returns null at once.
                            if (ProgressUtilities.WasTerminatedByUser()) { return null; }

                            // Font styles are matched on FontCaption alone and the first match
                            // wins; a cell with no mapping, or whose mapping has no TextNoteType,
                            // gets no note and raises no error.
                            Tuple<FontStyleExcel, E2RFont> pair = stilesMapping.FontsMapping.Find(x => x.Item1.FontCaption == item.Cell.FontStyle().FontCaption);
                            if (pair?.Item2.FontElement is not null)
                            {
                                // This call must come before CalculateLp: the shown text providers
                                // write the cell's TextLinesCount when they wrap, and CalculateLp
                                // and the vertical recalculations multiply OneLineH by that count.
                                string text = _textCorectionProvider.Provide(Tuple.Create(item, pair.Item2.RevitSizeInfo));
                                TextNoteType textNoteType = pair.Item2.FontElement; //Stiles map => selectet font

                                //Calculate linsertion ptoint
                                XYZ lp = CalculateLp(item, pair.Item2.RevitSizeInfo);

                                //Calculate options
                                TextNoteOptions textNoteOptions = CalculateTextNoteOptions(item, textNoteType);

                                //Create note
                                TextNote txtNote = TextNote.Create(_docH.Doc, V.Id, lp, text, textNoteOptions);

                                //Store vertical text notes after page views created
                                if (item.Cell.IsVerticalText())
                                {
                                    // A rotated note's final position depends on its measured
                                    // Width, which is read only after regeneration, so the cell
                                    // and font size info are kept with the note for the second
                                    // pass.
                                    verticalTextNotes.Add(Tuple.Create(item, txtNote, pair.Item2.RevitSizeInfo));
                                }

                                result.Add(txtNote);
                            }
                        }

                    }
                }

                //Correct vertial text notes possition
                if (!verticalTextNotes.IsNullOrEmptyIList())
                {
                    ProgressUtilities.ProgressMargue();
                    ProgressUtilities.SetComment(Localization.GetString("messageRegeneratingDocument"), showOld: false);
                    // Regeneration happens before any Width or Coord is read in
                    // CorrectVerticalTextPossition; the first-pass positions of vertical notes are
                    // provisional.
                    _docH.RegenerateDocument();

                    int TotalVerticalCells = verticalTextNotes.Count;
                    int currentVetricalCell = 1;
                    // The counter is restarted so the second pass counts only the vertical notes.
                    ProgressUtilities.InitCounter(TotalVerticalCells, showOld: false);


                    foreach (Tuple<ECell, TextNote, E2RFontRevitSizeInfo> item in verticalTextNotes)
                    {
                        ProgressUtilities.SetComment($"{Localization.GetString("messageCorrectingVerticalTestPosition")}" + $", {currentVetricalCell}/{TotalVerticalCells}", showOld: false);
                        ProgressUtilities.IncrementProgressCounter(showOld: false);
                        currentVetricalCell++;

                        CorrectVerticalTextPossition(item.Item1, item.Item2, item.Item3);
                    }
                }

                ProgressUtilities.SetStatus("");
                ProgressUtilities.SetComment("");
                return result;
            }
            catch { ProgressUtilities.SetStatus(""); ProgressUtilities.SetComment(""); return null; }
        }

        /// <summary>
        /// Moves the cell's left-top point LTP to the anchor for the cell's alignment. X goes to
        /// the left edge plus padding, to mid-width, or to the right edge minus padding, and Y
        /// moves down for centre and bottom alignment. Y decreases down the table, so downward
        /// shifts are subtractions.
        /// </summary>
        private XYZ CalculateLp(ECell eCell, E2RFontRevitSizeInfo revitFontSizeInfo)
        {
            double lp_x = eCell.LTP.X;
            double lp_y = eCell.LTP.Y;
            // A negative indent counts as no indent.
            int indent = eCell.Cell.Style.Indent < 0 ? 0 : eCell.Cell.Style.Indent;

            // Horizontal insertion point correcte
            switch (eCell.Cell.HAllign())
            {
                case ExcelHorizontalAlignment.Center:
                case ExcelHorizontalAlignment.CenterAcrossSelection:
                case ExcelHorizontalAlignment.Fill:
                case ExcelHorizontalAlignment.Justify:
                case ExcelHorizontalAlignment.DistributedSpacing:
                    // Centre-like alignments anchor at mid-width, e.g. LTP.X = 0 and
                    // EntireCellWidthInFt = 4 give lp_x = 2; CalculateHorizontalAligment centres
                    // the note on that point.
                    lp_x = lp_x + eCell.EntireCellWidthInFt / 2;
                    break;
                case ExcelHorizontalAlignment.Right:
                    if (!eCell.Cell.IsVerticalText())
                    {
                        // Right-aligned horizontal text ends at the right edge less font padding
                        // and indent steps; vertical text goes to the bare right edge, and
                        // CorrectVerticalTextPossition later recomputes its X.
                        lp_x = lp_x + eCell.EntireCellWidthInFt - _fontPaddingProvider.Provide(eCell.Cell.FontStyle()) - ExcelSizeConverter.CoefficientsConstants.indent * indent;
                    }
                    else
                    {
                        lp_x = lp_x + eCell.EntireCellWidthInFt;
                    }
                    break;
                //ExcelHorizontalAlignment.Left
                //ExcelHorizontalAlignment.General
                default:
                    if (!eCell.Cell.IsVerticalText())
                    {
                        // Left and General shift right by the indent steps plus font padding, e.g.
                        // indent 2 adds twice CoefficientsConstants.indent; vertical text stays on
                        // the cell's left edge.
                        lp_x = lp_x + +ExcelSizeConverter.CoefficientsConstants.indent * indent + _fontPaddingProvider.Provide(eCell.Cell.FontStyle());
                    }
                    break;
            }

            //Vertical possition correcte
            double cellHeight = (eCell.EntireCellHeightIfFt) * -1;
            switch (eCell.Cell.VAllign())
            {
                case ExcelVerticalAlignment.Center: //Move to down (Do not use 0 with mod function, because in some casses i'll get -0 possition)
                case ExcelVerticalAlignment.Justify:
                case ExcelVerticalAlignment.Distributed:
                    lp_y = lp_y + cellHeight / 2;
                    // Example: LTP.Y = 10, cell height 2, OneLineH 0.3 and 2 lines give 10 - 1 +
                    // 0.3 = 9.3, the top of a two-line block centred on 9.
                    lp_y = lp_y + revitFontSizeInfo.OneLineH * (eCell.TextLinesCount) / 2; //My Magic cohifiecents, do not removed!
                    break;
                case ExcelVerticalAlignment.Bottom:
                    lp_y = lp_y + cellHeight;
                    // Example: LTP.Y = 10, height 2, OneLineH 0.3 and 2 lines give 10 - 2 + 0.6 =
                    // 8.6, so the last line ends on the bottom edge at 8.
                    lp_y = lp_y + revitFontSizeInfo.OneLineH * (eCell.TextLinesCount); //My Magic cohifiecents, do not removed!
                    break;
                //ExcelVerticalAlignment.Top 
                default: break;
            }

            return new XYZ(lp_x, lp_y, 0);
        }

        /// <summary>
        /// Builds options from the mapped TextNoteType; vertical text is turned a quarter turn (π/2
        /// radians) with KeepRotatedTextReadable set, and its anchor is later replaced by
        /// CorrectVerticalTextPossition.
        /// </summary>
        private TextNoteOptions CalculateTextNoteOptions(ECell eCell, TextNoteType textNoteType)
        {
            TextNoteOptions textNoteOptions = new TextNoteOptions(textNoteType.Id);
            textNoteOptions.HorizontalAlignment = CalculateHorizontalAligment(eCell);
            if (eCell.Cell.IsVerticalText())
            {
                textNoteOptions.Rotation = Math.PI / 2;
                textNoteOptions.KeepRotatedTextReadable = true;
            }
            return textNoteOptions;
        }

        /// <summary>
        /// Groups Excel alignments exactly as CalculateLp does, so the note's alignment matches the
        /// anchor X computed there; Left, General and any other value map to Left.
        /// </summary>
        private HorizontalTextAlignment CalculateHorizontalAligment(ECell eCell)
        {
            switch (eCell.Cell.HAllign())
            {
                case ExcelHorizontalAlignment.Center:
                case ExcelHorizontalAlignment.CenterAcrossSelection:
                case ExcelHorizontalAlignment.Fill:
                case ExcelHorizontalAlignment.Justify:
                case ExcelHorizontalAlignment.DistributedSpacing:
                    return HorizontalTextAlignment.Center;
                case ExcelHorizontalAlignment.Right:
                    return HorizontalTextAlignment.Right;
                //ExcelHorizontalAlignment.Left
                //ExcelHorizontalAlignment.General
                default:
                    return HorizontalTextAlignment.Left;
            }
        }

        /// <summary>
        /// Second-pass placement of a rotated note, chosen by vertical alignment, with Top and any
        /// unlisted value handled as top. It reads the ECell's own VAllign and HAllign properties,
        /// not the Cell methods used in the first pass. Every branch returns a point, so Coord is
        /// always overwritten.
        /// </summary>
        private void CorrectVerticalTextPossition(ECell c, TextNote textNote, E2RFontRevitSizeInfo revitFontSizeInfo)
        {
            XYZ correctedLocation = null;
            switch (c.VAllign)
            {
                case ExcelVerticalAlignment.Center:
                case ExcelVerticalAlignment.Justify:
                case ExcelVerticalAlignment.Distributed:
                    correctedLocation = RecalcualteForCenter(c, textNote, revitFontSizeInfo);
                    break;
                case ExcelVerticalAlignment.Bottom:
                    correctedLocation = RecalcualteForBottom(c, textNote, revitFontSizeInfo);
                    break;
                default:
                    correctedLocation = RecalcualteForTop(c, textNote, revitFontSizeInfo);
                    break;
            }

            if (correctedLocation is not null)
            {
                textNote.Coord = correctedLocation;
            }
        }

        /// <summary>
        /// A rotated note's Width lies along the table's vertical axis. Centre-like example: LTP
        /// (0,10), cell width 4, OneLineH 0.3 and 2 lines give X = 0 + 2 - 0.3 = 1.7, centring the
        /// block of lines, and Y drops by half the note's Width from its first-pass value.
        /// </summary>
        private XYZ RecalcualteForTop(ECell c, TextNote textNote, E2RFontRevitSizeInfo revitFontSizeInfo)
        {
            XYZ oldLocation = textNote.Coord;
            double X = 0d;
            double Y = 0d;
            switch (c.HAllign)
            {
                case ExcelHorizontalAlignment.Center:
                case ExcelHorizontalAlignment.CenterAcrossSelection:
                case ExcelHorizontalAlignment.Fill:
                case ExcelHorizontalAlignment.Justify:
                case ExcelHorizontalAlignment.DistributedSpacing:
                    X = c.LTP.X + c.EntireCellWidthInFt / 2 - revitFontSizeInfo.OneLineH * (c.TextLinesCount) / 2; //Magic sconstant 
                    Y = oldLocation.Y - textNote.Width / 2;
                    return new XYZ(X, Y, 0);
                case ExcelHorizontalAlignment.Right:
                    // Right: the block of lines ends at the right edge, and Y is reset to the top
                    // edge.
                    X = c.LTP.X + c.EntireCellWidthInFt - revitFontSizeInfo.OneLineH * (c.TextLinesCount);
                    Y = c.LTP.Y;
                    return new XYZ(X, Y, 0);
                default:
                    // Left or General: the first-pass point moves down by the note's Width, e.g. a
                    // Width of 1.5 lowers Y by 1.5.
                    return oldLocation + _topDir * textNote.Width;
            }
        }

        /// <summary>
        /// Centres rotated notes on the cell's mid-height, LTP.Y - EntireCellHeightIfFt / 2; X uses
        /// the same rules as RecalcualteForTop.
        /// </summary>
        private XYZ RecalcualteForCenter(ECell c, TextNote textNote, E2RFontRevitSizeInfo revitFontSizeInfo)
        {
            XYZ oldLocation = textNote.Coord;
            double X = 0d;
            double Y = 0d;
            switch (c.HAllign)
            {
                case ExcelHorizontalAlignment.Center:
                case ExcelHorizontalAlignment.CenterAcrossSelection:
                case ExcelHorizontalAlignment.Fill:
                case ExcelHorizontalAlignment.Justify:
                case ExcelHorizontalAlignment.DistributedSpacing:
                    X = c.LTP.X + c.EntireCellWidthInFt / 2 - revitFontSizeInfo.OneLineH * (c.TextLinesCount) / 2; //Magic sconstant 
                    Y = c.LTP.Y - c.EntireCellHeightIfFt / 2;
                    return new XYZ(X, Y, 0);
                case ExcelHorizontalAlignment.Right:
                    X = c.LTP.X + c.EntireCellWidthInFt - revitFontSizeInfo.OneLineH * (c.TextLinesCount);
                    // Right: Y sits half the Width above mid-height, e.g. mid-height 9 and Width
                    // 1.5 give 9.75.
                    Y = (c.LTP.Y - c.EntireCellHeightIfFt / 2) + textNote.Width / 2;
                    return new XYZ(X, Y, 0);
                default:
                    // Left or General: Y sits half the Width below mid-height (8.25 in the same
                    // example), and X keeps its first-pass left-edge value.
                    Y = c.LTP.Y - c.EntireCellHeightIfFt / 2 - textNote.Width / 2;
                    return new XYZ(oldLocation.X, Y, 0);
            }
        }

        /// <summary>
        /// Places rotated notes against the cell's bottom edge, LTP.Y - EntireCellHeightIfFt; X
        /// uses the same rules as RecalcualteForTop.
        /// </summary>
        private XYZ RecalcualteForBottom(ECell c, TextNote textNote, E2RFontRevitSizeInfo revitFontSizeInfo)
        {
            XYZ oldLocation = textNote.Coord;
            double X = 0d;
            double Y = 0d;
            switch (c.HAllign)
            {
                case ExcelHorizontalAlignment.Center:
                case ExcelHorizontalAlignment.CenterAcrossSelection:
                case ExcelHorizontalAlignment.Fill:
                case ExcelHorizontalAlignment.Justify:
                case ExcelHorizontalAlignment.DistributedSpacing:
                    X = c.LTP.X + c.EntireCellWidthInFt / 2 - revitFontSizeInfo.OneLineH * (c.TextLinesCount) / 2; //Magic sconstant 
                    // Centre-like: Y is half the Width above the bottom edge.
                    Y = c.LTP.Y - c.EntireCellHeightIfFt + textNote.Width / 2;
                    return new XYZ(X, Y, 0);
                case ExcelHorizontalAlignment.Right:
                    X = c.LTP.X + c.EntireCellWidthInFt - revitFontSizeInfo.OneLineH * (c.TextLinesCount);
                    // Right: Y is a full Width above the bottom edge, e.g. bottom 8 and Width 1.5
                    // give 9.5.
                    Y = c.LTP.Y - c.EntireCellHeightIfFt + textNote.Width; ;
                    return new XYZ(X, Y, 0);
                default:
                    // Left or General: Y is the bottom edge itself, and X keeps the first-pass
                    // value.
                    Y = c.LTP.Y - c.EntireCellHeightIfFt;
                    return new XYZ(oldLocation.X, Y, 0);
            }
        }
    }
}
