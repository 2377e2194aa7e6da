/*
 * Converts text sizes between points, millimetres, inches and feet using the factors in
 * CoefficientsConstants, rounding at fixed steps. ConverPtToRevitFt is the font path: it scales
 * points by a per-font divisor, turns the result into millimetres rounded to 0.1, and passes that
 * to MyUnit for feet, so its results come from a 0.1 mm grid.
 */
using BrinoNo.Revit.UnitUtilities;
using System;

namespace BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter
{
    public class FontSizeConvertor
    {
        /// <summary>
        /// Перевод pt в футы с необходимыми коэфициентами
        /// </summary>
        public static double ConverPtToRevitFt(double fsize, string fontName, bool isBold)
        {
            double ftt = PointsToFeetsWithCoeficients(fsize, fontName, isBold);
            double mmt = Math.Round(FeetsToMM(ftt), 1);
            return MyUnit.MillimetersToFeet(mmt);
        }
        /// <summary>
        /// Перевод pt(point) в mm(millimeter)
        /// </summary>
        public static double PointsToMM(double pt)
        {
            // Rounds to 1/256 steps before converting to millimetres. With koefDPI 72, 12 pt gives
            // 12 * 0.75 / 72 * 256 = 32, then 32 / 256 * 25.4 = 3.175, rounded to 3.2 mm.
            return Math.Round(Math.Round((pt * 0.75 / CoefficientsConstants.koefDPI * 256), 0) / 256 * 25.4, 1);
        }
        /// <summary>
        /// Перевод mm(millimeter) в pt(point)
        /// </summary>
        public static double MMToPoints(double mm)
        {
            // Rounds to the nearest half point: 3.2 mm gives 12.09 → 12.1 → 24.2 → 24 → 12 pt,
            // reversing the PointsToMM example.
            return Math.Round(Math.Round(mm / 25.4 * CoefficientsConstants.koefDPI * 4 / 3, 1) * 2, 0) / 2;
        }
        /// <summary>
        /// Переводит дюймы в поинты 
        /// </summary>
        /// <returns></returns>
        public static double InchToPoints(double inch)
        {
            // The innermost Round already yields a whole number, so the result is always whole; 1
            // inch gives 96.
            return Math.Round(Math.Round(Math.Round(inch * CoefficientsConstants.koefDPI * 4 / 3), 0) *2, 0)/2;
        }
        /// <summary>
        /// Перевод футов в mm(millimeter)
        /// </summary>
        /// <param name="feets"></param>
        /// <returns></returns>
        public static double FeetsToMM(double feets)
        {
            // Feet are scaled by inchesTextSizeKoef and rounded to one decimal.
            var m2 = Math.Round(feets * CoefficientsConstants.inchesTextSizeKoef, 1);
            return m2;
        }
        /// <summary>
        /// Перевод футов в pt
        /// </summary>
        public static double FeetsToPt(double ft)
        {
            // Example: 1 ft gives 12 * 72 / 0.75 = 1152.
            return Math.Round((ft * 12) * CoefficientsConstants.koefDPI / 0.75, 1);
        }

        private static double PointsToFeetsWithCoeficients(double fsize, string fontName, bool isBold)
        {
            double koef = GetCoeficientForSizeDifference(fontName, isBold);
            // A larger per-font divisor gives a smaller size.
            double lngh = fsize * CoefficientsConstants.revitTextSizeKoef / koef;
            return lngh;
        }

        private static double GetCoeficientForSizeDifference(string fontName, bool isBold)
        {
            // Matching ignores case through ToLower, so fontName must not be null; Arial Black
            // uses one divisor regardless of isBold, and any unlisted font gets the default.
            switch (fontName.ToLower())
            {
                case "calibri":
                    if (isBold)
                    {
                        return 1.18288386;
                    }
                    else
                    {
                        return 1.193683838;
                    }
                case "calibri light":
                    if (isBold)
                    {
                        return 1.198046882;
                    }
                    else
                    {
                        return 1.192132448;
                    }

                case "arial":
                    if (isBold)
                    {
                        return 1.017301097;
                    }
                    else
                    {
                        return 1.032634039;
                    }

                case "arial black":
                    return 1.005041255;
                    
                case "arial narrow":
                    if (isBold)
                    {
                        return 1.020712904;
                    }
                    else
                    {
                        return 1.020629267;
                    }
                    
                case "times new roman":
                    if (isBold)
                    {
                        return 1.030708;
                    }
                    else
                    {
                        return 1.052357586;
                    }

                default:
                    return 1.086011925;
            }
        }
    }
}
