/*
 * Wraps the text of a wrapped cell to the cell's EntireCellWidthInFt, or its height for vertical
 * text. Each line's width is estimated as its character count times the measured width of one "E"
 * in the cell's Revit text note type. CalculateLength gets that width from a temporary text note
 * inside a SubTransaction that is always rolled back, so Provide needs an open transaction on the
 * document. Words are split at spaces and hyphens, with the separators kept as tokens, so lines
 * can break after a hyphen. The resulting line count is written back to the cell.
 */
namespace BrinoNo.Revit.Excel2R.Models.TableBuilders.TextNotes
{
    using BrinoNo.Common.ValueProviders.Interfaces;
    using BrinoNo.ElementExtentions;
    using BrinoNo.Geometry;
    using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
    using BrinoNo.Revit.Excel2R.Providers.Conversions;
    using BrinoNo.Revit.Extentions;
    using BrinoNo.Utilities;
    using Autodesk.Revit.DB;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class TextCorrectionProviderv3 :
        IValueProvider<Tuple<ECell, E2RFontRevitSizeInfo, TextNoteType, View>, string>
    {
        /// <summary>
        /// Supplies the document used for the SubTransaction, the text note creation and the
        /// regeneration.
        /// </summary>
        private DocumentContainer _docH;
        private IValueProvider<BrinoNo.Revit.ExcelReader.Models.FontStyleExcel, double> _fontSidePaddingInFtProvider;

        public TextCorrectionProviderv3(DocumentContainer docH)
        {
            _docH = docH;
            _fontSidePaddingInFtProvider = new FontSidePaddingInFtProvider();
        }

        /// <summary>
        /// Item3 and Item4 (text note type and view) are used only by the width measurement in
        /// CalculateLength.
        /// </summary>
        public string Provide(Tuple<ECell, E2RFontRevitSizeInfo, TextNoteType, View> pair)
        {
            var cell = pair.Item1;
            var text = cell.Text;
            if (cell.Cell.Wrap())
            {
                // Vertical text is wrapped against the full cell height instead of the width.
                var length = cell.Cell.IsVerticalText() ? cell.EntireCellHeightIfFt : cell.EntireCellWidthInFt;

                // Measured once per call; every character, spaces included, is treated as this
                // wide. Example: with a width of 0.01 and a length of 0.05, about 5 characters fit
                // on a line.
                var charaterLength = CalculateLength(pair, "E");

                List<string> strtmp = new List<string>();
                var lines = text.Split(new string[] { "\n" }, StringSplitOptions.None);
                for (int i = 0; i < lines.Length; i++)
                {
                    var line = lines[i];
                    // The capture group keeps each space as its own token, so "a b" becomes "a", "
                    // ", "b".
                    var splits = Regex.Split(line, "([ ])");

                    if (splits.Length == 1 && string.IsNullOrWhiteSpace(splits[0]))
                    {
                        strtmp.Add("");
                        continue;
                    }
                    var newWordList = new List<string>();
                    foreach (var word in splits)
                    {
                        // Hyphenated words are split the same way, keeping the hyphen: "x-y"
                        // becomes "x", "-", "y". A lone "-" stays whole.
                        if (word != "-" && word.Contains('-'))
                        {
                            var devidedWordList = Regex.Split(word, "([-])");
                            foreach (var devidedWord in devidedWordList)
                            {
                                newWordList.Add(devidedWord);
                            }
                        }
                        else
                        {
                            newWordList.Add(word);
                        }
                    }
                    string tmpStr = string.Empty;

                    for (int j = 0; j < newWordList.Count; j++)
                    {
                        var word = newWordList[j];

                        var curStr = tmpStr + word;

                        var curWidth = 0.0;

                        // A whitespace token is measured as the pending text plus one character.
                        if (string.IsNullOrWhiteSpace(word))
                        {
                            curWidth = (tmpStr + "E").Length * charaterLength;
                        }
                        else
                        {
                            curWidth = curStr.Length * charaterLength;
                        }
                       
                        // An exact fit, within IsDoublesEqual, closes the line including the
                        // token.
                        if (curWidth.IsDoublesEqual(length))
                        {
                            strtmp.Add(tmpStr + word);

                            tmpStr = string.Empty;
                        }
                        else if (j == newWordList.Count - 1 && lines.Length != 1 && curWidth > length)
                        {
                            // When the last token overflows and the text has several source lines,
                            // it is still appended to the pending text, so that final line can run
                            // past the length.
                            tmpStr += word;
                        }
                        else if (curWidth > length)
                        {
                            // General overflow: the trimmed pending text becomes a line and the
                            // token starts the next one; a space token that starts a line is
                            // trimmed away later.
                            if (!string.IsNullOrWhiteSpace(tmpStr))
                            {
                                strtmp.Add(tmpStr.Trim());
                            }
                            tmpStr = word;
                        }
                        else
                        {
                            tmpStr += word;
                        }

                        if (j == newWordList.Count - 1)
                        {
                            // After the last token, the pending text is written out trimmed at
                            // both ends.
                            if (!string.IsNullOrWhiteSpace(tmpStr))
                            {
                                strtmp.Add(tmpStr.Trim());
                            }
                        }
                    }
                }

                // The line count is written into the cell passed in.
                cell.TextLinesCount = strtmp.Count;
                return string.Join("\n", strtmp);
            }
            // Line breaks are removed without inserting spaces.
            text = text.Replace("\n", "");
            return text;
        }

        /// <summary>
        /// Returns the horizontal width of the given text as Revit lays it out for the note type
        /// and view in the tuple. The SubTransaction is rolled back in finally, so the temporary
        /// note never stays in the document, even when creation or measurement throws.
        /// </summary>
        private double CalculateLength(Tuple<ECell, E2RFontRevitSizeInfo, TextNoteType, View> pair, string words)
        {
            double result = 0;
            using (SubTransaction st = new SubTransaction(_docH.Doc))
            {
                st.Start();

                try
                {
                    TextNoteOptions op = new TextNoteOptions();
                    op.HorizontalAlignment = HorizontalTextAlignment.Left;
                    op.TypeId = pair.Item3.Id;

                    var tnote = TextNote.Create(_docH.Doc, pair.Item4.Id, new XYZ(1000, 1000, 0), words, op);

                    // Regenerates so the bounding box reflects the new note before it is read.
                    _docH.RegenerateDocument();
                    var tnoteBbx = tnote.get_BoundingBox(pair.Item4);

                    // The distance from Min to (Max.X, Min.Y, Min.Z) equals |Max.X − Min.X|, which
                    // is the box's horizontal extent.
                    result = tnoteBbx.Min.DistanceTo(new XYZ(tnoteBbx.Max.X, tnoteBbx.Min.Y, tnoteBbx.Min.Z));
                }
                finally
                {
                    st.RollBack();
                }
            }
            return result;
        }
    }
}
