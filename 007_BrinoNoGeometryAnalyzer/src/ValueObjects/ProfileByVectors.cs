using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BrinoNo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// A closed outline and the frame vectors it was drawn in.
    /// </summary>
    public class ProfileByVectors
    {
        public FrameVectorBase Vectors { get; set; }
        public List<Curve> Curves { get; set; } = new List<Curve>();
    }
}
