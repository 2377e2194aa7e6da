using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// A straight piece of a frame's top (plates, covers) with the members on it, lowest first.
    /// </summary>
    public class ProfileSegment
    {
        public string UID { get; set; } = System.Guid.NewGuid().ToString();

        public ProfileCurve ProfileCurve { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return ProfileCurve?.GetBeams(doc, true) ?? new List<FamilyInstance>();
        }
    }

    /// <summary>
    /// A straight piece of a frame's bottom (plates, pads).
    /// </summary>
    public class BottomProfileSegment : ProfileSegment
    {
    }

    public static class ProfileSegmentUtils
    {
        /// <summary>
        /// The plate segment a cover or pad segment lies on: the one at the same index.
        /// </summary>
        public static ProfileSegment GetAssociatedTopBottomPlateSegmentFromPadOrCover(TotalFrame frame, ProfileSegment padOrCover, StudType studType)
        {
            if (studType == StudType.TopCover)
            {
                int index = frame.TopCoverSegments.IndexOf(padOrCover);
                return index >= 0 && index < frame.TopSegments.Count ? frame.TopSegments[index] : null;
            }
            if (studType == StudType.BottomPad)
            {
                int index = frame.BottomPadSegments.IndexOf(padOrCover as BottomProfileSegment);
                return index >= 0 && index < frame.BottomSegments.Count ? frame.BottomSegments[index] : null;
            }
            return null;
        }
    }
}
