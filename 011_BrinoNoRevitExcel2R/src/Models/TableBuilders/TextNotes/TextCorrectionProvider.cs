/*
 * Breaks a cell's text into lines that fit the cell, measuring candidate lines in Arial at the
 * cell's font size, and records the line count on the cell. In cells without wrapping, line breaks
 * are removed and the text is returned as is. Otherwise each paragraph is split into words at
 * spaces and after hyphens, and words are added greedily to the current line until its measured
 * width exceeds the converted cell size. Lines are joined with "\n", and TextLinesCount is set to
 * their number.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Geometry;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using System;
using System.Collections.Generic;
using BrinoNo.Utilities;
using System.Text.RegularExpressions;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.ExcelReader.Servises;

namespace BrinoNo.Revit.Excel2R.Models.TableBuilders.TextNotes
{
    public class TextCorrectionProvider : IValueProvider<Tuple<ECell, E2RFontRevitSizeInfo>, string>
    {
        private DocumentContainer _docH;
        private IValueProvider<double, double> _lenghtForTextMeasurementConverter;
        private IValueProvider<double, double> _heightForTextMeasurementConverter;

        public TextCorrectionProvider(
            DocumentContainer docH,
            IValueProvider<double, double> lenghtForTextMeasurementConverter,
            IValueProvider<double, double> heightForTextMeasurementConverter
            )
        {
            _docH = docH;
            _lenghtForTextMeasurementConverter = lenghtForTextMeasurementConverter;
            _heightForTextMeasurementConverter = heightForTextMeasurementConverter;
        }

        public string Provide(Tuple<ECell, E2RFontRevitSizeInfo> pair)
        {
            ECell cellInfiw = pair.Item1;
            //Get readet text
            string text = cellInfiw.Text;

            // Without wrapping the text becomes one line, and TextLinesCount keeps whatever value
            // it already had.
            if (!cellInfiw.Cell.Wrap())
            {
                text = text.Replace("\n", "");
                return text;
            }

            double maxCellSize;
            // Vertical text runs along the cell's height, so height is the limit; otherwise width
            // is.
            if (cellInfiw.Cell.IsVerticalText())
            {
                maxCellSize = _heightForTextMeasurementConverter.Provide(cellInfiw.Height);
            }
            else
            {
                maxCellSize = _lenghtForTextMeasurementConverter.Provide(cellInfiw.Width);
            }

            float fontSize = pair.Item1.Cell.FontStyle().FontSizeFloat;
            // Font sizes below 1 are raised to 1 before measuring.
            if (fontSize < 1)
            {
                fontSize = 1;
            }

            List<string> result = new List<string>();
            string[] acell = text.Split(new string[] { "\n" }, StringSplitOptions.None);
            for (int i = 0; i < acell.Length; i++)
            {
                // The capturing group keeps each space as its own token, so "ab cd" gives "ab", "
                // ", "cd"; an empty paragraph gives one blank token and becomes an empty line.
                string[] wa = System.Text.RegularExpressions.Regex.Split(acell[i], "([ ])");

                if (wa.Length == 1 && string.IsNullOrWhiteSpace(wa[0]))
                {
                    result.Add("");
                    continue;
                }

                List<string> words = new List<string>();
                foreach (string itemw in wa)
                {
                    if (itemw != "-" && itemw.Contains("-"))
                    {
                        // Hyphens stay on the part before them: "well-known" becomes "well-" and
                        // "known", so a line can break right after a hyphen.
                        string[] aItemw = Regex.Split(itemw, "([-])");
                        for (int j = 0; j < aItemw.Length; j++)
                        {
                            string itemwj = aItemw[j];
                            if (j + 1 < aItemw.Length && aItemw[j + 1] == "-")
                            {
                                itemwj = itemwj + aItemw[j + 1];
                                j = j + 1;
                            }
                            words.Add(itemwj);
                        }
                    }
                    else
                    {
                        words.Add(itemw);
                    }
                }

                string str = string.Empty;
                for (int j = 0; j < words.Count; j++)
                {
                    string word = words[j];
                    string sentence = str + word;
                    double stringSize = ExcelSizeConverter.TextSizeUtils.GetTextWidthByFormattedText("Arial", fontSize, sentence);
                    if (string.IsNullOrWhiteSpace(word))
                    {
                        // For a space token, the width of str plus "E" is measured instead of str
                        // plus the space.
                        stringSize = ExcelSizeConverter.TextSizeUtils.GetTextWidthByFormattedText("Arial", fontSize, str + "E");
                    }
                    // A line that exactly fills the limit, as judged by
                    // DoubleUtilities.IsDoublesEqual, is emitted untrimmed and a new line starts.
                    if (DoubleUtilities.IsDoublesEqual(stringSize, maxCellSize))
                    {
                        result.Add(str + word);
                        str = string.Empty;
                    }
                    else
                  if (j == words.Count - 1 && acell.Length != 1 && stringSize > maxCellSize)
                    {
                        // Overflow on the last word of a paragraph, in text with several
                        // paragraphs, is handled exactly like the general overflow below.
                        if (!string.IsNullOrWhiteSpace(str))
                        {
                            result.Add(str.Trim());
                        }
                        str = word;
                    }
                    else if (stringSize > maxCellSize)
                    {
                        // Overflow flushes the current line trimmed and starts the next with the
                        // word; a word wider than the limit gets its own line and is never split.
                        // Example, limit 50: if "aaE" measures 30 and "aa bb" 55, the lines are
                        // "aa" and "bb".
                        if (!string.IsNullOrWhiteSpace(str))
                        {
                            result.Add(str.Trim());
                        }
                        str = word;
                    }
                    else
                    {
                        str = str + word;
                    }
                    // The remainder after the last word becomes the paragraph's final line; a
                    // remainder of only spaces is dropped.
                    if (j == words.Count - 1 && !string.IsNullOrWhiteSpace(str))
                    {
                        result.Add(str.Trim());
                    }
                }
            }

            // Written as a side effect: CalculateLp and the vertical recalculations in
            // ExcelTextNotesWithTextRewrapProvider multiply OneLineH by this count.
            cellInfiw.TextLinesCount = result.Count;
            return string.Join("\n", result);
        }
    }
}
