using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;

namespace BrinoNo.Revit.FramingExtensions4D.Frame
{
    /// <summary>
    /// A brace line across a frame, with its number in the frame and the side it is put on.
    /// </summary>
    public class DiagonalFrameSegment : FrameSegment
    {
        public DiagonalFrameSegment()
        {
        }

        public DiagonalFrameSegment(Curve curve, int number, FrameSide side, BraceAddPossiton bracingPossition, bool buildInPlace, string parentSegmentUID)
        {
            ProfileCurve = new ProfileCurve(curve);
            Number = number;
            Side = side;
            BracingPossition = bracingPossition;
            BuildInPlace = buildInPlace;
            ParentSegmentUID = parentSegmentUID;
        }

        public int Number { get; set; }

        public BraceAddPossiton BracingPossition { get; set; }

        public bool BuildInPlace { get; set; }

        public string ParentSegmentUID { get; set; }
    }
}
