using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;
using BrinoNo.Revit.FramingExtensions4D.Classes.Split;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common
{
    /// <summary>
    /// Brings a frame's members in the model in line with the frame: its plates, covers and pads
    /// are split at the frame's plate splits (and joined again where a split is gone), and the
    /// frame is kept on its host.
    /// </summary>
    public class FramingUpdater
    {
        private readonly FramingHost _frameHost;

        public FramingUpdater(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;
        }

        public static FramingUpdater GetUpdaterForFrame(FramingHost frameHost, TotalFrame frame)
        {
            return new FramingUpdater(frameHost, frame);
        }

        public static void StartProgress(bool cancelable, string status, bool reset)
        {
            if (reset)
            {
                Ac.ProgressBar.Progress.WasTerminatedByUser = false;
            }
            Ac.ProgressBar.Progress.Show(status, cancelable);
        }

        public void ShortTopPlatesUpdate(TotalFrame frame, bool regenerate)
        {
            UpdatePlates(frame, frame.TopSegments, SettingsConstants.SplitTop, null, regenerate);
        }

        public void ShortBottomPlatesUpdate(TotalFrame frame, bool regenerate)
        {
            UpdatePlates(frame, frame.BottomSegments, SettingsConstants.SplitBottom, null, regenerate);
        }

        public void ShortTopCoverPlatesUpdate(TotalFrame frame, bool regenerate)
        {
            UpdatePlates(frame, frame.TopCoverSegments, SettingsConstants.SplitTop, StudType.TopCover, regenerate);
        }

        public void ShortBottomPadUpdate(TotalFrame frame, bool regenerate)
        {
            UpdatePlates(frame, frame.BottomPadSegments, SettingsConstants.SplitBottom, StudType.BottomPad, regenerate);
        }

        /// <summary>
        /// Updates all plates, covers and pads and keeps the frame on its host; false when the
        /// frame has no host.
        /// </summary>
        public bool UpdateFrame(TotalFrame frame, bool regenerate)
        {
            if (_frameHost?.ParentHost == null)
            {
                return false;
            }
            ShortTopPlatesUpdate(frame, false);
            ShortBottomPlatesUpdate(frame, false);
            ShortTopCoverPlatesUpdate(frame, false);
            ShortBottomPadUpdate(frame, false);
            FramePersistance.Save(_frameHost.ParentHost, frame);
            if (regenerate)
            {
                _frameHost.Document.RegenerateDocument();
            }
            return true;
        }

        /// <summary>
        /// Plates are numbered across a segment from 0; covers and pads go on from the number of
        /// plates their plate segment holds.
        /// </summary>
        private void UpdatePlates(TotalFrame frame, IEnumerable<ProfileSegment> segments, string sideKey, StudType? padOrCover, bool regenerate)
        {
            Document doc = _frameHost.Document;
            var splits = frame.SplitsOfFrame.Splits.Where(x => x.SplitReason == SplitReasons.TopBottomPlateSplit && x.GetSettingBool(sideKey)).ToList();
            foreach (ProfileSegment segment in segments.ToList())
            {
                if (segment.ProfileCurve == null) continue;
                int offset = padOrCover.HasValue
                    ? PlateFrameExtensionUtils.GetPlateCount(frame, ProfileSegmentUtils.GetAssociatedTopBottomPlateSegmentFromPadOrCover(frame, segment, padOrCover.Value), StudTypeUtilities.GetTopBottomPlateFromPadCover(padOrCover.Value))
                    : 0;
                var plates = segment.ProfileCurve.FramingBeamsMngr.FramingBeams;
                for (int i = 0; i < plates.Count; i++)
                {
                    var plateSplits = splits.Where(x => x.SplitPlateType == SplitPlateTypes.All || x.GetSettingInt(SettingsConstants.PlateNumber) == i + offset).ToList();
                    UpdatePlate(frame, doc, plates[i], plateSplits);
                }
            }
            if (regenerate)
            {
                doc.RegenerateDocument();
            }
        }

        /// <summary>
        /// The plate's full line (from its first piece's start to its last piece's end) is cut at
        /// the splits; the first piece stays the plate, the others are its split pieces, made or
        /// deleted as needed. Each piece gets the lengthening of the splits at its ends.
        /// </summary>
        private void UpdatePlate(TotalFrame frame, Document doc, FramingBeam plate, List<SegmentSplitInfo> splits)
        {
            var pieces = plate.GetBeamAndSplittedBeams(doc);
            if (pieces.Count == 0) return;
            Line first = pieces[0].GetLocationCurveLine();
            XYZ direction = first.Direction;
            var ends = pieces.SelectMany(x => new[] { x.GetLocationCurveLine().GetEndPoint(0), x.GetLocationCurveLine().GetEndPoint(1) })
                .OrderBy(x => x.DotProduct(direction)).ToList();
            Line full = Line.CreateBound(ends.First(), ends.Last());

            var cuts = new List<KeyValuePair<double, SegmentSplitInfo>>();
            foreach (SegmentSplitInfo split in splits)
            {
                Plane plane = split.SplitPlane?.FramePlane ?? GetSplitPlane(frame, doc, split);
                XYZ point = plane == null ? null : IntersectionUtils.CurvePlaneIntersection(full, plane);
                if (point == null) continue;
                double at = (point - full.GetEndPoint(0)).DotProduct(direction) + split.SplitOffset;
                if (at > Line.ShortCurveTolerance && at < full.Length - Line.ShortCurveTolerance && cuts.All(x => System.Math.Abs(x.Key - at) > Line.ShortCurveTolerance))
                {
                    cuts.Add(new KeyValuePair<double, SegmentSplitInfo>(at, split));
                }
            }
            cuts = cuts.OrderBy(x => x.Key).ToList();

            var stations = new List<double> { 0 };
            stations.AddRange(cuts.Select(x => x.Key));
            stations.Add(full.Length);
            FamilyInstance original = plate.GetBeam(doc) ?? pieces[0];
            var splitted = new List<string>();
            for (int k = 0; k + 1 < stations.Count; k++)
            {
                Line line = Line.CreateBound(full.Evaluate(stations[k] / full.Length, true), full.Evaluate(stations[k + 1] / full.Length, true));
                FamilyInstance piece = k == 0 ? original : pieces.Skip(1).ElementAtOrDefault(k - 1) ?? CopyPlate(doc, original, line);
                LocationUtils.SetLocationCurveCurve(piece, line);
                new AutoSplitPlateData
                {
                    LengthenStart = k > 0 ? cuts[k - 1].Value.GetSplitLengtheningData()?.LengthenStart ?? 0 : 0,
                    LengthenEnd = k < cuts.Count ? cuts[k].Value.GetSplitLengtheningData()?.LengthenEnd ?? 0 : 0,
                    LengthenEnds = LengthenEndType.Both
                }.SetToElement(piece);
                if (k > 0)
                {
                    splitted.Add(piece.UniqueId);
                }
            }
            var unused = pieces.Skip(1).Skip(cuts.Count).Select(x => x.Id).ToList();
            if (unused.Count > 0)
            {
                doc.Delete(unused);
            }
            plate.BeamUID = original.UniqueId;
            plate.SplittedBeamUIDs = splitted;
        }

        /// <summary>
        /// The plane across the frame through the start of the stud the split was made at.
        /// </summary>
        private static Plane GetSplitPlane(TotalFrame frame, Document doc, SegmentSplitInfo split)
        {
            Line stud = CollectorUtils.GetElement(doc, split.GetSetting(SettingsConstants.SplitingStudUID))?.GetLocationCurveLine();
            return stud == null ? null : PlaneUtils.NewPlane(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), stud.GetEndPoint(0));
        }

        /// <summary>
        /// A new piece of the plate: the same type on the same level, a member of the same frame.
        /// </summary>
        private static FamilyInstance CopyPlate(Document doc, FamilyInstance plate, Line line)
        {
            FamilyInstance piece = doc.Create.NewFamilyInstance(line, plate.Symbol, doc.GetElement(plate.LevelId) as Level, StructuralType.Beam);
            StudInfo.GetStudInfoFromElement(plate)?.PersistOn(piece);
            return piece;
        }
    }

    /// <summary>
    /// Lets the user pick only the top and bottom plates, covers and pads of the frames.
    /// </summary>
    public class OnlyTopBottomPlateSelectionFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        private readonly List<TotalFrame> _frames;

        public OnlyTopBottomPlateSelectionFilter(List<TotalFrame> frames)
        {
            _frames = frames;
        }

        public bool AllowElement(Element element)
        {
            return element != null && _frames.Any(f => f.SearchTopProfileSegmentForRealBeam(element.UniqueId) != null
                || f.SearchBottomProfileSegmentForRealBeam(element.UniqueId) != null
                || f.SearchTopPadSegmentForRealBeam(element.UniqueId) != null
                || f.SearchBottomPadSegmentForRealBeam(element.UniqueId) != null);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
