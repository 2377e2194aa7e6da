using Autodesk.Revit.DB;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A longitudinal rip cut: the cut face (CutDatumPlane) meets the position side at Angle
    /// (radians), reaches Depth into the element and starts DistanceFromReferenceSide away from
    /// the reference side. AlternativeCut is the same cut read another way, if any.
    /// </summary>
    public class RipCut : CutBase
    {
        public RipCut(CutInfo cutInfo) : base(cutInfo)
        {
        }

        public Plane ReferenceSidePlane { get; set; }
        public Plane CutDatumPlane { get; set; }
        public double Angle { get; set; }
        public double Depth { get; set; }
        public double DistanceFromReferenceSide { get; set; }
        public ICut AlternativeCut { get; set; }
    }
}
