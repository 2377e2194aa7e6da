/*
 * Maps each spacing type to a localized caption and answers per-type questions. FixedNumber takes
 * the caption key for fixed number with fixed spacing, and FixedNumberCalculatedSpacing takes the
 * plain fixed-number key. Unknown values get a fixed, untranslated text.
 */
using Ac.Mui;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public static class BraceGroupSpacingTypeUtils
    {
        #region Public Methods

        public static string GetCaption(BraceGroupSpacingType enu)
        {
            switch (enu)
            {
                case BraceGroupSpacingType.MaximalSpacing:
                    return Localization.GetString("globalCaptionMaximalSpacing");

                case BraceGroupSpacingType.FixedSpacing:
                    return Localization.GetString("globalCaptionFixedSpacing");

                case BraceGroupSpacingType.FixedAngle:
                    return Localization.GetString("globalCaptionFixedAngle");

                case BraceGroupSpacingType.FixedNumber:
                    return Localization.GetString("globalCaptionFixedNumberAndFixedSpacing");

                case BraceGroupSpacingType.FixedNumberCalculatedSpacing:
                    return Localization.GetString("globalCaptionFixedNumber");

                default:
                    return "-- No Transaltion --";
            }
        }

        /// <summary>
        /// Returns true for every spacing type.
        /// </summary>
        public static bool IsValidForAddLastDiagonal(this BraceGroupSpacingType spacingType)
        {
            return true;
        }
        /// <summary>
        /// True only for FixedNumberCalculatedSpacing, FixedSpacing and MaximalSpacing; FixedAngle,
        /// FixedNumber and any other value give false.
        /// </summary>
        public static bool IsFillToEnd(this BraceGroupSpacingType spacingType)
        {
            switch (spacingType)
            {
                case BraceGroupSpacingType.FixedNumberCalculatedSpacing:
                case BraceGroupSpacingType.FixedSpacing:
                case BraceGroupSpacingType.MaximalSpacing:
                    return true;
                default:
                    return false;
            }
        }
        #endregion Public Methods
    }
}
