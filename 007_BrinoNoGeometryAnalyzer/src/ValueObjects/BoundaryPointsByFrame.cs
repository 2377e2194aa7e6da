using Autodesk.Revit.DB;

namespace BrinoNo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The four corner points of a part named by the frame directions.
    /// </summary>
    public class BoundaryPointsByFrame
    {
        public XYZ LeftBottom { get; set; }
        public XYZ RightBottom { get; set; }
        public XYZ RightTop { get; set; }
        public XYZ LeftTop { get; set; }
    }
}
