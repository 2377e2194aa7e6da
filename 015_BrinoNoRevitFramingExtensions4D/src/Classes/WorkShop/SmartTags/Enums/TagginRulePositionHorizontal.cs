/*
 * Gives the horizontal placements of a tag on its element, each captioned through a localization
 * key with an English fallback.
 */
using BrinoNo.Revit.WPFStyles.Attributes;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    public enum TagginRulePositionHorizontal
    {
        [LocalizationKey("globalCaptionCenter", "Center", "")]
        Center,
        [LocalizationKey("globalCaptionLeft", "Left", "")]
        Left,
        [LocalizationKey("globalCaptionRight", "Right", "")]
        Right,
        /// <summary>
        /// HostedElemL and PositionByHost use the same captions as the members of the same name in
        /// the vertical enum.
        /// </summary>
        [LocalizationKey("globalCaptionHostedElement", "Hosted element", "")]
        HostedElemL,
        [LocalizationKey("globalCaptionPositionByHost", "Position by host", "")]
        PositionByHost
    }
}
