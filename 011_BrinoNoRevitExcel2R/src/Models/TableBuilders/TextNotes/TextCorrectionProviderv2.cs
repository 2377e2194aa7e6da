/*
 * Re-wraps the text of a wrapped Excel cell to the cell width, or the cell height for vertical
 * text, and stores the resulting line count on the cell. The available length comes from the
 * injected converters. Each candidate line is measured in Arial at a font size derived from the
 * Revit text size. Words are appended greedily, and a new line starts when the measured width
 * passes the length. Text in cells without wrapping only loses its line breaks.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Geometry;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter;
using BrinoNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Revit.Extentions;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Excel2R.Models.TableBuilders.TextNotes
{
    public class TextCorrectionProviderv2 :
        IValueProvider<Tuple<ECell, E2RFontRevitSizeInfo>, string>
    {
        private DocumentContainer _docH;
        private IValueProvider<double, double> _lenghtForTextMeasurementConverter;
        private IValueProvider<double, double> _heightForTextMeasurementConverter;

        public TextCorrectionProviderv2(DocumentContainer docH, IValueProvider<double, double> lenghtForTextMeasurementConverter, IValueProvider<double, double> heightForTextMeasurementConverter)
        {
            _docH = docH;
            _lenghtForTextMeasurementConverter = lenghtForTextMeasurementConverter;
            _heightForTextMeasurementConverter = heightForTextMeasurementConverter;
        }

        /// <summary>
        /// Returns the newline-joined lines; for wrapped cells it also writes TextLinesCount into
        /// the cell passed in.
        /// </summary>
        public string Provide(Tuple<ECell, E2RFontRevitSizeInfo> pair)
        {
            var cell = pair.Item1;
            var text = cell.Text;

            if (cell.Cell.Wrap())
            {
                // Vertical text runs along the cell height, so height is the available length
                // there.
                var length =
                    cell.Cell.IsVerticalText() ?
                    _heightForTextMeasurementConverter.Provide(cell.Height) :
                    _lenghtForTextMeasurementConverter.Provide(cell.Width);

                // The Revit size is divided by a fixed constant to get the measuring font size,
                // with a floor of 1.
                var fontSizeForWidth = Convert.ToSingle((pair.Item2.RevitSize / 0.0008680555555555554));

                if (fontSizeForWidth < 1)
                {
                    fontSizeForWidth = 1;
                }

                List<string> str = new List<string>();
                // Each source line is wrapped on its own; a blank source line becomes one empty
                // output line.
                var lines = text.Split(new string[] { "\n" }, StringSplitOptions.None);
                for (int i = 0; i < lines.Length; i++)
                {
                    var line = lines[i];
                    // Single-space splitting keeps empty entries, so repeated spaces yield empty
                    // words.
                    var splits = line.Split(new string[] { " " }, StringSplitOptions.None);

                    if (splits.Length == 1 && string.IsNullOrWhiteSpace(splits[0]))
                    {
                        str.Add("");
                        continue;
                    }
                    string sum = string.Empty;
                    for (int j = 0; j < splits.Length; j++)
                    {
                        var word = splits[j];
                        // Measures the pending text plus the word; a blank word is measured as the
                        // pending text plus one "E".
                        var textSize = TextSizeUtils.GetTextWidthByFormattedText("Arial", fontSizeForWidth, sum + word);

                        if (string.IsNullOrWhiteSpace(word))
                        {
                            textSize = TextSizeUtils.GetTextWidthByFormattedText("Arial", fontSizeForWidth, sum + "E");
                        }

                        // An exact fit, within IsDoublesEqual, closes the line including the word
                        // and clears the pending text.
                        if (textSize.IsDoublesEqual(length))
                        {
                            str.Add(sum + word);

                            sum = string.Empty;
                        }
                        else if (j == splits.Length - 1 && lines.Length != 1 && textSize > length)
                        {
                            // Reached only for an overflowing last word when the text has several
                            // source lines. The pending text is written out and the word is kept
                            // without a trailing space, then the flush below writes it as its own
                            // line. Example: pending "ab " plus "cdef" gives the lines "ab" and
                            // "cdef".
                            if (!string.IsNullOrWhiteSpace(sum))
                            {
                                str.Add(sum.TrimEnd());
                            }
                            sum = word;
                        }
                        else if (textSize > length)
                        {
                            // General overflow: the pending text becomes a line and the word
                            // starts the next one; words wider than the length are never split.
                            if (!string.IsNullOrWhiteSpace(sum))
                            {
                                str.Add(sum.TrimEnd());
                            }
                            sum = word + " ";
                        }
                        else
                        {
                            // The word fits, so it is appended with a separating space.
                            sum = sum + word + " ";
                        }

                        if (j == splits.Length - 1)
                        {
                            // Flushes the pending text after the last word, with its trailing
                            // space trimmed.
                            if (!string.IsNullOrWhiteSpace(sum))
                            {
                                str.Add(sum.TrimEnd());
                            }
                        }
                    }

                }

                cell.TextLinesCount = str.Count;
                return string.Join("\n", str);
            }
            // Line breaks are removed without inserting spaces.
            text = text.Replace("\n", "");
            return text;
        }
    }
}
