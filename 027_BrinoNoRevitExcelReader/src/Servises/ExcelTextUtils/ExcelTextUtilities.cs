/*
 * Wraps cell text to a width by measuring it with TextSizeUtils or WPF FormattedText and moving
 * whole words onto following lines. WrapText keeps each newline-separated line separate and
 * re-wraps its overflow as extra lines. WrapText1 carries overflow into the following line and
 * also rewrites its text argument. RecountLines wraps against a width scaled from
 * CoefficientsConstants and returns both the wrapped text and the line count through ref
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.ExcelReader.Servises.ExcelTextUtils
{
    /// <summary>
    /// Служебный класс для работы с текстом в таблице
    /// </summary>
    public class ExcelTextUtilities
    {
        /// <summary>
        /// Метод переноса текста в ячейке по ширине
        /// </summary>
        /// <param name="text">Текст</param>
        /// <param name="cellWidth">Ширина в пикселях(?)</param>
        /// <param name="fontFamily">Семейство шрифтов</param>
        /// <param name="emSize">Размер шрифта в точках</param>
        public static List<string> WrapText(string text, double cellWidth, string fontFamily, float emSize)
        {
            // Sizes below 1 are raised to 1 before measuring.
            if (emSize < 1)
            {
                emSize = 1;
            }
            // Split yields at least one element, so every input line, even an empty one, produces
            // at least one output line; text must not be null.
            string[] originalLines = text.Split(new string[] { "\n" }, StringSplitOptions.None);

            List<string> wrappedLines = new List<string>();
            // A width equal to zero per DoubleUtilities.IsDoublesEqual disables wrapping: the
            // whole text, newlines included, comes back as one element.
            if (DoubleUtilities.IsDoublesEqual(cellWidth, 0))
            {
                wrappedLines.Add(text);
                return wrappedLines;
            }
            // The width of "E" is added to every measurement as a margin, so a line must fit
            // within cellWidth minus one "E".
            var eSpace = TextSizeUtils.GetTextWidthByFormattedText(fontFamily, emSize, "E");
            string overflow = "";
            foreach (var originalLine in originalLines)
            {
                string actualLine = originalLine;
                do
                {
                    // On the first pass overflow is empty; on later passes actualLine was cleared,
                    // so the line measured is just the carried overflow.
                    actualLine = overflow + actualLine;//Добовляем остаток
                    double actualLineLenthL = TextSizeUtils.GetTextWidthByFormattedText(fontFamily, emSize, actualLine);
                    actualLineLenthL += eSpace;
                    overflow = "";
                    // While too wide, the last space-separated word moves to the front of
                    // overflow. If "aa bb cc" is too wide but "aa bb" fits, this pass emits "aa
                    // bb" and the next emits "cc ", since overflow words keep a trailing space.
                    while (actualLineLenthL > cellWidth)
                    {
                        string[] words = actualLine.Split(new string[] { " " }, StringSplitOptions.None);
                        if (words.Count() >= 2)
                        {
                            overflow = words[words.Count() - 1] + " " + overflow.ToString();
                            actualLine = "";
                            for (int i = 0; i < words.Count() - 2; i++)
                            {
                                actualLine += words[i] + " ";
                            }
                            actualLine += words[words.Count() - 2];
                        }
                        else
                        {
                            // A single word wider than the cell is kept whole with a trailing
                            // space; whitespace-only overflow is dropped so the do loop can end.
                            actualLine = words[0] + " ";
                            overflow = string.IsNullOrWhiteSpace(overflow) ? "" : overflow;
                            break;
                        }
                        actualLineLenthL = TextSizeUtils.GetTextWidthByFormattedText(fontFamily, emSize, actualLine);
                        actualLineLenthL += eSpace;
                    }
                    wrappedLines.Add(actualLine);
                    actualLine = "";
                } while (overflow != "");
            }

            return wrappedLines;
        }

        /// <summary>
        /// Unlike WrapText, the target is pixels minus 2, there is no zero-width shortcut, and
        /// overflow from one line is prepended to the next input line rather than forming its own
        /// line. Overflow left after the last line is appended as one unmeasured line, and text is
        /// replaced by the wrapped lines joined with newlines.
        /// </summary>
        public static List<string> WrapText1(ref string text, double pixels, string fontFamily, float emSize)
        {
            if (emSize < 1)
            {
                emSize = 1;
            }
            pixels -= 2;
            string res = "";
            string[] originalLines = text.Split(new string[] { "\n" }, StringSplitOptions.None);

            List<string> wrappedLines = new List<string>();

            double space = new FormattedText("E",
                                 System.Globalization.CultureInfo.CurrentCulture,
                                 FlowDirection.LeftToRight,
                                 new Typeface(fontFamily), emSize,
                                 Brushes.Black).Width;
            string overflow = "";
            foreach (var originalLine in originalLines)
            {
                string actualLine = overflow + originalLine;//Добовляем остаток
                overflow = "";
                var myStrFormatter = new FormattedText(actualLine,
                                 System.Globalization.CultureInfo.CurrentCulture,
                                 FlowDirection.LeftToRight,
                                 new Typeface(fontFamily), emSize,
                                 Brushes.Black);
                double l = myStrFormatter.Width;
                double length = l + space;
                // Same word-shifting loop as WrapText, measured with FormattedText plus the width
                // of "E".
                while (length > pixels)
                {
                    string[] words = actualLine.Split(new string[] { " " }, StringSplitOptions.None);
                    if (words.Count() >= 2)
                    {
                        overflow = words[words.Count() - 1] + " " + overflow.ToString();
                        actualLine = "";
                        for (int i = 0; i < words.Count() - 2; i++)
                        {
                            actualLine += words[i] + " ";
                        }
                        actualLine += words[words.Count() - 2];
                    }
                    else
                    {
                        // An oversized single word ends the loop, while any overflow already
                        // gathered waits for the next input line.
                        actualLine = words[0] + " ";
                        break;
                    }
                    myStrFormatter = new FormattedText(actualLine,
                                 System.Globalization.CultureInfo.CurrentCulture,
                                 FlowDirection.LeftToRight,
                                 new Typeface(fontFamily), emSize,
                                 Brushes.Black);
                    l = myStrFormatter.Width;
                    length = l + space;
                }
                wrappedLines.Add(actualLine);
                res += actualLine + "\n";
            }
            if (overflow.Length > 0)
            {
                wrappedLines.Add(overflow);
                res += overflow + "\n";
            }

            text = "";

            for (int i = 0; i < wrappedLines.Count() - 1; i++)
            {
                text += wrappedLines[i] + "\n";
            }
            // wrappedLines has at least one entry because Split returns at least one line, so
            // reading the last element holds.
            text += wrappedLines[wrappedLines.Count - 1];

            return wrappedLines;

        }

        /// <summary>
        /// Возвращает новое колличество строк в ячейке 
        /// В случае выхода текста за область ячейки переносит 
        /// Текст записывается в ссылку на подсчитанное кол-во строчек
        /// по ширине  и Аннотацией
        /// </summary>
        public static void RecountLines(ref int lines, double x, ref string text, string font, float size)
        {
            // Null, empty or whitespace text leaves both lines and text untouched.
            if (!string.IsNullOrWhiteSpace(text))
            {
                // The wrap width is x times 12 * koefDPI, which is 864 with koefDPI 72; x = 0.5
                // gives 432 units.
                double maxTextLineWidth = 12 * CoefficientsConstants.koefDPI;
                int lns = 1;
                // lns counts explicit lines, so the result never drops below the number of
                // newline-separated lines.
                if (text.Contains('\n'))
                {
                    lns = text.Split(new char[] { '\n' }).Length;
                }

                var wText = ExcelTextUtilities.WrapText(text, x * maxTextLineWidth, font, size);
                if (wText.Count > 1)
                {
                    // text is rewritten only when wrapping produced more than one line.
                    text = string.Join("\n", wText);
                }
                lines = wText.Count;
                // This matters when WrapText returns the text unwrapped as one element, as for a
                // zero width: "a\nb" with x = 0 gives lines = 2 and unchanged text.
                if (lines < lns)
                {
                    lines = lns;
                }
            }
        }

    }
}
