using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// An opening of a frame with the settings it is framed by and its members: the king studs at
    /// its sides, the cripples above and below it, the headers over it. Openings close to each
    /// other are framed together as one joined opening.
    /// </summary>
    public class FrameOpening
    {
        [XmlIgnore]
        public List<ElementId> KingBeamIds { get; set; } = new List<ElementId>();

        public List<FamilyInstance> GetKingBeams(Document doc)
        {
            return KingBeamIds.Select(doc.GetElement).OfType<FamilyInstance>().ToList();
        }

        public DefaultOpeningFrameInfoBase OpeningSettings { get; set; } = new DefaultOpeningFrameInfoBase();

        public JoinedFrameOpening JoinedOpening { get; set; }

        public List<VerticalFrameSegment> TopCripples { get; set; } = new List<VerticalFrameSegment>();

        public List<VerticalFrameSegment> BottomCripples { get; set; } = new List<VerticalFrameSegment>();

        /// <summary>
        /// The headers that carry the top above the opening.
        /// </summary>
        public List<FrameSegment> TopSupportHeaders { get; set; } = new List<FrameSegment>();

        public bool IsJoinedOpening()
        {
            return JoinedOpening != null;
        }
    }

    public class JoinedFrameOpening
    {
        public List<FrameOpening> OpeningsInJoin { get; set; } = new List<FrameOpening>();
    }

    /// <summary>
    /// The sizes past which an opening is framed differently.
    /// </summary>
    public class FrameOpeningLimitSettings
    {
    }
}
