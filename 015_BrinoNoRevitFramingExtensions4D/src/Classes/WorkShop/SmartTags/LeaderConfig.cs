/*
 * Holds whether a tag gets a leader and how that leader ends; it is attached by default.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class LeaderConfig
    {
        public bool TagWithLeader { get; set; }

        public LeaderEndCondition LeaderEndCondition { get; set; } = LeaderEndCondition.Attached;
    }
}
