using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A rectangular hole cut through the element from its position side: the closed Outline on
    /// that side, its Length and Width, its turn Angle against the element's length (radians) and
    /// the Depth through the element.
    /// </summary>
    public class RectRotatedHoleCut : CutBase
    {
        public RectRotatedHoleCut(CutInfo cutInfo) : base(cutInfo)
        {
        }

        public List<Curve> Outline { get; set; }
        public Plane CutDatumPlane { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Angle { get; set; }
        public double Depth { get; set; }
    }
}
