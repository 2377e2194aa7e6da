using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    /// <summary>
    /// An edge of an element's geometry and the transform that places it in the model (identity
    /// for non-instance geometry).
    /// </summary>
    public class EdgeAndTransfom
    {
        public EdgeAndTransfom(Edge edge, Transform transform)
        {
            Edge = edge;
            T = transform ?? Transform.Identity;
        }

        public Edge Edge { get; }

        public Transform T { get; }

        public Curve GetCurveInModelCoordinates()
        {
            Curve curve = Edge.AsCurve();
            if (T.IsIdentity || !(curve is Line) || !curve.IsBound)
                return curve;
            return Line.CreateBound(T.OfPoint(curve.GetEndPoint(0)), T.OfPoint(curve.GetEndPoint(1)));
        }
    }
}
