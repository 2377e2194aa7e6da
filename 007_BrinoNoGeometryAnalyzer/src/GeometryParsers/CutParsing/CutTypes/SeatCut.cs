using Autodesk.Revit.DB;
using BrinoNo.GeometryAnalyzer.ValueObjects;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A seat cut read from its centre face: the face across the element, its normal, its edge on
    /// the position side, and the side planes left and right of that side.
    /// </summary>
    public class SeatCut : CutBase
    {
        public SeatCut(CutInfo cutInfo) : base(cutInfo)
        {
        }

        public FaceInfo CenterFace { get; set; }
        public XYZ CenterFaceNormal { get; set; }
        public Curve TopSideCenterFaceCurve { get; set; }
        public Plane LeftSidePlane { get; set; }
        public Plane RightSidePlane { get; set; }
    }
}
