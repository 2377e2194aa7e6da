/*
 * Shared numeric factors for converting Excel sizes, fonts and text lengths; they are public
 * mutable statics, so a change affects every converter at once.
 */
namespace BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter
{
    public static class CoefficientsConstants
    {
        public static double ECellWidthCoef = 5.25;
        public static double ECellHeightCoef = 1;
        public static double ECellWidthPreviewCoef = 5.65;

        public static double koefDPI = 72;
        public static double textNoteLengthKoef = 1;
        public static double lengthKoef = 0.0011574074074074073;
        public static double yKoef = 0.6;
        /// <summary>
        /// These copy lengthKoef once at type initialisation; later changes to lengthKoef do not
        /// reach them.
        /// </summary>
        public static double lengthKoefForOriginW = lengthKoef;
        public static double lengthKoefForOriginH = lengthKoef;

        public static double indent = 0.007217847769028871;

        public static double koefForTextSize = 2.6666666666666665;
        /// <summary>
        /// Computed from koefForTextSize at initialisation; changing koefForTextSize later does not
        /// update it.
        /// </summary>
        public static double revitTextSizeKoef = koefForTextSize / 256 / 12;
        public static double inchesTextSizeKoef = 304.79999999999995;
    }
}
