using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Geometry.Comparers;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings
{
    /// <summary>
    /// Which upright members of a frame are fetched: studs, end members, vertical noggings, the
    /// cripples of openings; segments whose members were deleted too, when asked.
    /// </summary>
    public class FetchVerticalLinesAndBeamsSettings
    {
        public bool Studs { get; set; }

        public bool FrameEnds { get; set; }

        public bool VerticalNoggings { get; set; }

        public bool TakeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted { get; set; }

        public OpeningFetchSettings OpeningSettings { get; set; } = new OpeningFetchSettings();

        public static FetchVerticalLinesAndBeamsSettings GetNoneSettings()
        {
            return new FetchVerticalLinesAndBeamsSettings { OpeningSettings = { None = true } };
        }
    }

    /// <summary>
    /// Which members of openings are fetched; None fetches none of them.
    /// </summary>
    public class OpeningFetchSettings
    {
        public bool None { get; set; }

        public bool TopCripple { get; set; }

        public bool BottomCripple { get; set; }
    }

    public static class TotalFrameUtils
    {
        /// <summary>
        /// The upright members of the frame the settings ask for (of onlyBeams, when given), each
        /// with its line and segment; a segment without members gives its line alone when the
        /// settings take deleted ones. Sorted by start point along the frame when asked.
        /// </summary>
        public static List<LineBeamAndSegmentUID> GetVerticalLinesAndBeams(TotalFrame frame, Document doc, List<FamilyInstance> onlyBeams,
            FetchVerticalLinesAndBeamsSettings settings, bool sortAlongFrame)
        {
            var segments = new List<KeyValuePair<VerticalFrameSegment, StudType>>();
            if (settings.Studs)
                segments.AddRange(frame.VerticalSegmentGroups.SelectMany(g => g.Segments).Select(s => Pair(s, StudType.VerticalStud)));
            if (settings.FrameEnds)
                segments.AddRange(frame.EndSegments.Select(s => Pair(s, StudType.WallEndStud)));
            if (settings.VerticalNoggings)
                segments.AddRange(frame.VerticalNoggingSegments.Select(s => Pair(s, StudType.VerticalNoggingStud)));
            if (!settings.OpeningSettings.None)
            {
                if (settings.OpeningSettings.TopCripple)
                    segments.AddRange(frame.FrameOpenings.SelectMany(o => o.TopCripples).Select(s => Pair(s, StudType.TopCrippleStud)));
                if (settings.OpeningSettings.BottomCripple)
                    segments.AddRange(frame.FrameOpenings.SelectMany(o => o.BottomCripples).Select(s => Pair(s, StudType.BottomCripleStud)));
            }

            var result = new List<LineBeamAndSegmentUID>();
            foreach (var pair in segments)
            {
                var beams = pair.Key.GetAllBeams(doc).Where(b => onlyBeams == null || onlyBeams.Any(x => x.Id == b.Id)).ToList();
                if (beams.Count == 0 && settings.TakeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted && pair.Key.ProfileCurve != null)
                {
                    result.Add(new LineBeamAndSegmentUID(pair.Key.ProfileCurve.GetLine(), pair.Key.UID, null, pair.Value));
                }
                result.AddRange(beams.Select(b => new LineBeamAndSegmentUID(b.GetLocationCurveLineAsCopy(), pair.Key.UID, b, pair.Value)));
            }
            if (sortAlongFrame)
            {
                var comparer = new XYZ_ByDirectionComparer(frame.CommonWallFrameInfo.FrameV.LeftToRight);
                result = result.OrderBy(x => x.SegmentLine.GetEndPoint(0), comparer).ToList();
            }
            return result;
        }

        private static KeyValuePair<VerticalFrameSegment, StudType> Pair(VerticalFrameSegment segment, StudType studType)
        {
            return new KeyValuePair<VerticalFrameSegment, StudType>(segment, studType);
        }
    }
}
