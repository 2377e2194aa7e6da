using BrinoNo.Revit.WPFStyles.Attributes;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    /// <summary>
    /// Top and Bottom put the tag on that edge of the element; Up and Down push it out of the
    /// element on that side.
    /// </summary>
    public enum TagginRulePositionVertical
    {
        [LocalizationKey("globalCaptionCenter", "Center", "")]
        Center,
        [LocalizationKey("globalCaptionTop", "Top", "")]
        Top,
        [LocalizationKey("globalCaptionBottom", "Bottom", "")]
        Bottom,
        [LocalizationKey("globalCaptionUp", "Up", "")]
        Up,
        [LocalizationKey("globalCaptionDown", "Down", "")]
        Down,
        [LocalizationKey("globalCaptionHostedElement", "Hosted element", "")]
        HostedElemL,
        [LocalizationKey("globalCaptionPositionByHost", "Position by host", "")]
        PositionByHost
    }
}
