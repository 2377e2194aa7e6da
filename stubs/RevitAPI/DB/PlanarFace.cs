// Stand-in for Revit's Autodesk.Revit.DB.PlanarFace: a flat polygonal face; its normal follows the loop's winding (outward for solids).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
        private readonly double _area;

        internal PlanarFace(IList<XYZ> loop)
        {
            if (loop == null || loop.Count < 3) throw new Autodesk.Revit.Exceptions.ArgumentException("A face needs at least three points.", nameof(loop));
            Vertices = loop.ToList();
            XYZ newell = XYZ.Zero;
            for (int i = 0; i < loop.Count; i++)
            {
                XYZ a = loop[i];
                XYZ b = loop[(i + 1) % loop.Count];
                newell = newell + a.CrossProduct(b);
            }
            if (newell.IsZeroLength()) throw new Autodesk.Revit.Exceptions.ArgumentException("The points do not span a face.", nameof(loop));
            _area = newell.GetLength() / 2.0;
            FaceNormal = newell.Normalize();
            Origin = loop[0];
            XVector = (loop[1] - loop[0]).Normalize();
            YVector = FaceNormal.CrossProduct(XVector).Normalize();

            var outer = new EdgeArray();
            for (int i = 0; i < loop.Count; i++)
            {
                var edge = new Edge(Line.CreateBound(loop[i], loop[(i + 1) % loop.Count]));
                outer.Append(edge);
            }
            EdgeLoops.Append(outer);
        }

        public XYZ FaceNormal { get; }

        public XYZ Origin { get; }

        public XYZ XVector { get; }

        public XYZ YVector { get; }

        public override double Area => _area;

        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = null;
            // Any curve that is not a Line is reported Disjoint in this stub, unlike Revit, which
            // intersects the face with curves of any kind.
            if (!(curve is Line line)) return SetComparisonResult.Disjoint;
            double along = line.Direction.DotProduct(FaceNormal);
            double gap = (Origin - line.Origin).DotProduct(FaceNormal);
            if (System.Math.Abs(along) < 1.0e-9)
                return System.Math.Abs(gap) < 1.0e-9 ? SetComparisonResult.Subset : SetComparisonResult.Disjoint;
            double t = gap / along;
            if (line.IsBound && (t < -1.0e-9 || t > line.Length + 1.0e-9)) return SetComparisonResult.Disjoint;
            XYZ point = line.Origin + line.Direction * t;
            if (!Contains(point)) return SetComparisonResult.Disjoint;
            results = new IntersectionResultArray();
            results.Append(new IntersectionResult(point, t, 0));
            return SetComparisonResult.Overlap;
        }

        public override IntersectionResult Project(XYZ point)
        {
            double gap = (point - Origin).DotProduct(FaceNormal);
            XYZ onPlane = point - FaceNormal * gap;
            return Contains(onPlane)
                ? new IntersectionResult(onPlane, 0, System.Math.Abs(gap)) { UVPoint = new UV((onPlane - Origin).DotProduct(XVector), (onPlane - Origin).DotProduct(YVector)) }
                : null;
        }

        public override Transform ComputeDerivatives(UV point)
        {
            Transform derivatives = Transform.Identity;
            derivatives.Origin = Origin + XVector * point.U + YVector * point.V;
            derivatives.BasisX = XVector;
            derivatives.BasisY = YVector;
            derivatives.BasisZ = FaceNormal;
            return derivatives;
        }

        internal bool Contains(XYZ pointOnPlane)
        {
            double angle = 0;
            for (int i = 0; i < Vertices.Count; i++)
            {
                XYZ a = Vertices[i] - pointOnPlane;
                XYZ b = Vertices[(i + 1) % Vertices.Count] - pointOnPlane;
                if (a.IsZeroLength() || b.IsZeroLength()) return true;
                if (a.CrossProduct(b).IsZeroLength() && a.DotProduct(b) < 0) return true;
                angle += a.AngleOnPlaneTo(b, FaceNormal) > System.Math.PI ? a.AngleOnPlaneTo(b, FaceNormal) - 2 * System.Math.PI : a.AngleOnPlaneTo(b, FaceNormal);
            }
            return System.Math.Abs(angle) > System.Math.PI;
        }

        internal IList<XYZ> Vertices { get; }
    }
}
