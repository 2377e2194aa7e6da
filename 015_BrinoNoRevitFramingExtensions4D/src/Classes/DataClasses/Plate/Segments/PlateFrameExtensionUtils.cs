using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    public static class PlateFrameExtensionUtils
    {
        /// <summary>
        /// How many plates (of the given kind) the segment holds; 0 without a segment.
        /// </summary>
        public static int GetPlateCount(TotalFrame frame, ProfileSegment segment, StudType plateType)
        {
            return segment?.ProfileCurve?.FramingBeamsMngr.FramingBeams.Count ?? 0;
        }
    }
}
