using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// How a rule tags its elements as they are seen in one view type: the tag type, position,
    /// leader and orientation.
    /// </summary>
    public class TaggingDetails
    {
        public ElementViewType ViewType { get; set; }

        public TaggingTemplate TaggingTemplate { get; set; } = new TaggingTemplate();

        public PreferredPosition PreferredPosition { get; set; } = new PreferredPosition();

        public LeaderConfig LeaderConfig { get; set; } = new LeaderConfig();

        public TagOrientation TagOrientation { get; set; } = TagOrientation.Horizontal;
    }
}
