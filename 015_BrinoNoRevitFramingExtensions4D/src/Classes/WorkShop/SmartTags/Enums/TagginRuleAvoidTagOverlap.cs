/*
 * Gives the directions in which overlapping tags are moved apart, each captioned through a
 * localization key.
 */
using BrinoNo.Revit.WPFStyles.Attributes;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    public enum TagginRuleAvoidTagOverlap
    {
        [LocalizationKey("globalCaptionHorizontally", "Horizontally", "")]
        Horizontally,
        [LocalizationKey("globalCaptionVertically", "Vertically", "")]
        Vertically
    }
}
