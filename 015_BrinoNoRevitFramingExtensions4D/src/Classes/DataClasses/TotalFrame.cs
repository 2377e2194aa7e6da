using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using BrinoNo.Revit.FramingExtensions4D.Classes.Split;
using BrinoNo.Revit.FramingExtensions4D.Frame;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The frame of one layer of a frame host: its segments (plates, covers and pads, end and
    /// vertical segments) with the members placed on them, its joins, openings and splits. It is
    /// kept on the host (FramePersistance).
    /// </summary>
    public class TotalFrame
    {
        public string UID { get; set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// The index of the framed layer in the host's compound structure.
        /// </summary>
        public int MainLayerIndex { get; set; } = -1;

        [XmlIgnore]
        public FrameLayerInfo LayerInfo { get; set; } = new FrameLayerInfo();

        public CommonWallFrameInfo CommonWallFrameInfo { get; set; } = new CommonWallFrameInfo();

        public Config.ConfigurationType ConfigurationType { get; set; }

        public FrameSplits SplitsOfFrame { get; set; } = new FrameSplits();

        public List<ProfileSegment> TopSegments { get; set; } = new List<ProfileSegment>();

        public List<BottomProfileSegment> BottomSegments { get; set; } = new List<BottomProfileSegment>();

        public List<ProfileSegment> TopCoverSegments { get; set; } = new List<ProfileSegment>();

        public List<BottomProfileSegment> BottomPadSegments { get; set; } = new List<BottomProfileSegment>();

        public List<EndFrameSegment> EndSegments { get; set; } = new List<EndFrameSegment>();

        public List<VerticalFrameSegmentGroup> VerticalSegmentGroups { get; set; } = new List<VerticalFrameSegmentGroup>();

        public List<VerticalFrameSegment> VerticalNoggingSegments { get; set; } = new List<VerticalFrameSegment>();

        public TJoinsManager TJoinsManger { get; set; } = new TJoinsManager();

        public FrameConfigurationInfo DefaultFrameInfo { get; set; }

        public List<FrameOpening> FrameOpenings { get; set; } = new List<FrameOpening>();

        /// <summary>
        /// The layout of the frame's stud blocks.
        /// </summary>
        public CustomConnectionBase StudBlock { get; set; }

        /// <summary>
        /// How far the end members stand in from the frame's left and right ends (feet).
        /// </summary>
        public double LeftSideOffset { get; set; }

        public double RightSideOffset { get; set; }

        public Config.ConfigurationType GetConfigurationType()
        {
            return ConfigurationType;
        }

        public CustomConnectionBase GetStudBlock()
        {
            return StudBlock;
        }

        public double GetSideOffset(FrameSide side)
        {
            return side == FrameSide.Right ? RightSideOffset : LeftSideOffset;
        }

        public EndFrameSegment GetLeftEndFrameSegment()
        {
            return EndSegments.FirstOrDefault(x => x.Side == FrameSide.Left);
        }

        public EndFrameSegment GetRightEndFrameSegment()
        {
            return EndSegments.FirstOrDefault(x => x.Side == FrameSide.Right);
        }

        /// <summary>
        /// The plate segment whose members (or pieces split from them) include the member.
        /// </summary>
        public ProfileSegment SearchTopProfileSegmentForRealBeam(string uniqueId) => Search(TopSegments, uniqueId);

        public ProfileSegment SearchBottomProfileSegmentForRealBeam(string uniqueId) => Search(BottomSegments, uniqueId);

        public ProfileSegment SearchTopPadSegmentForRealBeam(string uniqueId) => Search(TopCoverSegments, uniqueId);

        public ProfileSegment SearchBottomPadSegmentForRealBeam(string uniqueId) => Search(BottomPadSegments, uniqueId);

        private static ProfileSegment Search(IEnumerable<ProfileSegment> segments, string uniqueId)
        {
            return segments.FirstOrDefault(s => s.ProfileCurve?.FramingBeamsMngr.FramingBeams.Any(b => b.HasBeam(uniqueId)) == true);
        }

        /// <summary>
        /// The upright segments: studs, end members, vertical noggings and the openings' cripples.
        /// </summary>
        public List<VerticalFrameSegment> GetAllVerticalSegments()
        {
            return VerticalSegmentGroups.SelectMany(g => g.Segments).Concat(EndSegments).Concat(VerticalNoggingSegments)
                .Concat(FrameOpenings.SelectMany(o => o.TopCripples.Concat(o.BottomCripples))).ToList();
        }

        public List<FamilyInstance> GetAllTopPlateBeams(Document doc)
        {
            return TopSegments.SelectMany(s => s.GetAllBeams(doc)).ToList();
        }

        public List<FamilyInstance> GetAllBottomPlateBeams(Document doc)
        {
            return BottomSegments.Cast<ProfileSegment>().SelectMany(s => s.GetAllBeams(doc)).ToList();
        }

        /// <summary>
        /// All members of the frame: plates, covers, pads and the upright segments' members,
        /// with the pieces split from them when includeSplitted, and the T joins' members when
        /// includeJoins.
        /// </summary>
        public List<FamilyInstance> GetAllFrameBeams(Document doc, bool includeSplitted, bool includeJoins)
        {
            var curves = TopSegments.Concat(BottomSegments).Concat(TopCoverSegments).Concat(BottomPadSegments).Select(s => s.ProfileCurve)
                .Concat(GetAllVerticalSegments().Select(s => s.ProfileCurve));
            if (includeJoins)
            {
                curves = curves.Concat(TJoinsManger.TJoins.Select(t => t.CenterSegment?.ProfileCurve));
            }
            return curves.Where(c => c != null).SelectMany(c => c.GetBeams(doc, includeSplitted)).Distinct().ToList();
        }
    }

    /// <summary>
    /// The directions of a frame and the tool settings it was framed with.
    /// </summary>
    public class CommonWallFrameInfo
    {
        public SerializableXYZ StartToEndDirection { get; set; }

        [XmlIgnore]
        public SerializableXYZ EndToStartDirection => new SerializableXYZ(StartToEndDirection.GetXYZ().Negate());

        [XmlIgnore]
        public FrameVectorBase FrameV { get; set; }

        /// <summary>
        /// FrameV as it is saved: normal, left to right, bottom to top.
        /// </summary>
        public SerializableXYZ[] FrameVectors
        {
            get => FrameV == null ? null : new[] { new SerializableXYZ(FrameV.Normal), new SerializableXYZ(FrameV.LeftToRight), new SerializableXYZ(FrameV.BottomToTop) };
            set => FrameV = value == null || value.Length != 3 ? null : FrameVectorBase.Create(value[0].GetXYZ(), value[1].GetXYZ(), value[2].GetXYZ());
        }

        public ToolSettings ToolsSettings { get; set; } = new ToolSettings();

        public Config.SpacingType StudSpacingType { get; set; }
    }

    /// <summary>
    /// The layer of the host a frame stands in.
    /// </summary>
    public class FrameLayerInfo
    {
        public FrameLayer MainLayer { get; set; }
    }

    public class FrameLayer
    {
        public CompoundStructureLayer Layer { get; set; }
    }

    public class TJoinsManager
    {
        public List<TJoinInfo> TJoins { get; set; } = new List<TJoinInfo>();
    }
}
