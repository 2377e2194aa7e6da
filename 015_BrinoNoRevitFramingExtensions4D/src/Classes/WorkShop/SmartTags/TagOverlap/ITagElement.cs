using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap
{
    /// <summary>
    /// A placed tag, whether an element tag or a room tag, as the tag placement moves it.
    /// </summary>
    public interface ITagElement
    {
        Element GetElement();

        bool HasLeader { get; set; }

        LeaderEndCondition LeaderEndCondition { get; set; }

        XYZ TagHeadPosition { get; set; }

        int TagOrientation { get; set; }

        ElementId ChangeTypeId(ElementId typeId);

        BoundingBoxXYZ get_BoundingBox(View v);
    }
}
