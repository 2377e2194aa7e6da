using Autodesk.Revit.DB;

namespace BrinoNo.Geometry.DataClasses
{
    /// <summary>
    /// A point on a measuring line and the reference a dimension takes there; Tag names what the
    /// reference stands for (e.g. a wall end or an opening side).
    /// </summary>
    public class PointAndReference
    {
        public PointAndReference(XYZ point, Reference reference)
        {
            Point = point;
            ReferenceAPI = reference;
        }

        public PointAndReference(XYZ point, Reference reference, string tag) : this(point, reference)
        {
            Tag = tag;
        }

        public XYZ Point { get; set; }

        public Reference ReferenceAPI { get; set; }

        public string Tag { get; set; }
    }
}
