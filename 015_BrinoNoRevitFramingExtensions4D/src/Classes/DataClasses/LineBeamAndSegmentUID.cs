using System.Xml.Serialization;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// A framing member with its line, the segment of its frame it stands on and its role. The
    /// member and its line are found again from the ids after loading.
    /// </summary>
    public class LineBeamAndSegmentUID
    {
        public LineBeamAndSegmentUID()
        {
        }

        public LineBeamAndSegmentUID(Line segmentLine, string segmentUID, FamilyInstance segmentBeam, StudType studType)
        {
            SegmentLine = segmentLine;
            SegmentUID = segmentUID;
            SegmentBeam = segmentBeam;
            SegmentBeamUID = segmentBeam?.UniqueId;
            StudType = studType;
        }

        [XmlIgnore]
        public Line SegmentLine { get; set; }

        public string SegmentUID { get; set; }

        [XmlIgnore]
        public FamilyInstance SegmentBeam { get; set; }

        public string SegmentBeamUID { get; set; }

        public StudType StudType { get; set; }

        /// <summary>
        /// The upright segment of the frame this member's segment id names.
        /// </summary>
        public VerticalFrameSegment GetVerticalSegment(TotalFrame frame, Document doc)
        {
            return frame.GetAllVerticalSegments().Find(x => x.UID == SegmentUID);
        }
    }
}
