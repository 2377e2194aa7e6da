/*
 * Measures rendered text width and formats sizes as fractions. The width methods use WPF
 * FormattedText or GDI+ Graphics.MeasureString in a chosen unit. MakeSizeImperial expresses
 * millimetres as a reduced fraction of 256ths of an inch. Dec2Frac, with its helpers Recur and
 * Occurence, turns a decimal into a numerator/denominator string and collapses repeating digit
 * patterns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Media;

namespace BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter
{
    /// <summary>
    /// Служебный класс с утилитами для работы с форматом Excel
    /// </summary>
    public class TextSizeUtils
    {
        #region ТЕКСТ
        /// <summary>
        /// Возвращает размер текста в ячейке 
        /// </summary>
        /// <returns></returns>
        public static double GetTextWidthByFormattedText(string fontFamily, float fontSizeEm, string text)
        {
            // Null, empty or whitespace text measures as 0 without building a typeface.
            if (string.IsNullOrWhiteSpace(text))
                return 0;

            var fmattedText = new FormattedText(text,
                                   System.Globalization.CultureInfo.CurrentCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(fontFamily), fontSizeEm,
                                   System.Windows.Media.Brushes.Black);
            
            // FormattedText reports width in WPF device-independent units (1/96 inch), with
            // fontSizeEm taken as the em size in those units.
            return fmattedText.Width ;
        }

        public static double GetTextWidthByImageGraphics(string fontFamily, float fontSizeEm, string text, GraphicsUnit grUnit)
        {
            if (string.IsNullOrWhiteSpace(text))
                return 0;

            double width = 0;
            // The 1×1 bitmap only provides a Graphics to measure with; nothing is drawn.
            Bitmap objBmp = new Bitmap(1, 1);
            using (Graphics objGraphics = Graphics.FromImage(objBmp))
            {
                // This Font constructor takes the size in points, while PageUnit sets the unit of
                // the returned width.
                System.Drawing.Font objFont = new System.Drawing.Font(fontFamily, fontSizeEm);
                objGraphics.PageUnit = grUnit;
                width = Convert.ToDouble(objGraphics.MeasureString(text, objFont).Width);
            }
            return width;
        }
        #endregion
        
        /// <summary>
        /// Служебный метод для создания допуска для ячейки в формате дюймов 
        /// </summary>
        public static string MakeSizeImperial(double size)
        {
            // Converts millimetres to a count of 256ths, doubles num while both the count and 256
            // stay divisible by it, then steps back once. Example: 6.35 mm → 64; num grows to 128,
            // fails and drops to 64, giving "1/4". An odd count stays over 256, and 0 gives "0/1".
            int val = Convert.ToInt32(Math.Round((size * 256 / 25.4), 0));//size in mm
            int base1 = 256;
            bool flag = false;
            int num = 2;
            while (!flag)
            {
                if (val % num == 0 && base1 % num == 0)
                {
                    num *= 2;
                }
                else
                {
                    flag = true;
                    num /= 2;
                }
            }
            string text = val / num + "/" + base1 / num;
            return text;
        }

        
        /// <summary>
        /// Looks for a repeating prefix of up to 7 digits; a prefix of length k is accepted when
        /// Occurence counts db.Length / k matches, or that many plus k. Strings shorter than 13
        /// return "0", meaning no pattern. Thirteen "3"s accept "3" at once: 13 / 1 = 13 matches.
        /// </summary>
        private static string Recur(string db)
        {
            if (db.Length < 13)
                return "0";

            System.Text.StringBuilder str = new System.Text.StringBuilder();
            for (int i = 0; i < 7; i++)
            {
                str.Append(db[i]);

                int retval = db.Length / str.ToString().Length;
                int check = (Occurence(str.ToString(), db));

                if ((retval == check) || (retval == (check - str.ToString().Length)))
                    return str.ToString();
            }
            return "0";
        }
        /// <summary>
        /// Counts matches by repeatedly removing the first one, at most check.Length / s.Length
        /// times; a removal can join the surrounding text into a new match.
        /// </summary>
        private static int Occurence(string s, string check)
        {
            int retval = 0;
            int len = s.Length;

            string checkString = check;
            int i = checkString.Length / len;
            while (i > 0)
            {
                int pos = checkString.IndexOf(s, StringComparison.Ordinal);
                if (pos != -1)
                {
                    retval++;
                    checkString = checkString.Remove(pos, len);
                }
                i--;
            }
            return retval;
        }
        private static string Dec2Frac(double dbl)
        {
            char sign = ' ';    // so we can make negative values display as negative after doing all calculations on positive numbers
            double num = dbl;   // don't molest the precious incoming data

            if (num < 0)
            {
                num = Math.Abs(num);
                sign = '-';
            }

            int whole = (int)Math.Truncate(num);
            // Compares against the signed input, so only non-negative whole numbers get the
            // message string.
            if (whole == dbl)
            {
                return string.Format("{0} because supplied value is not a fraction", dbl);
            }

            // The fractional digits become the numerator over 10 to the number of digits; 0.25
            // gives " 25/100", with a leading space from the sign char and no reduction.
            string strNum = num.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(Math.Truncate(num) + ".", "");
            double iNum = Convert.ToDouble(strNum);
            double den = Math.Pow(10, strNum.Length);
            string recur;
            recur = Recur(strNum);
            int iRecur = Convert.ToInt32(recur);
            // A repeating pattern replaces the numerator and puts it over as many 9s as it has
            // digits, so a long run of 3s gives " 3/9".
            if (iRecur != 0)
            {
                iNum = iRecur;
                den = ((int)Math.Pow(10, recur.Length) - 1);
            }

            return string.Format("{0}{1}/{2}", sign, iNum, den);
        }
    }
}
