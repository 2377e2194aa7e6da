using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class LineUtils
    {
        /// <summary>
        /// Null when the points lie closer than Revit's shortest curve.
        /// </summary>
        public static Line NewLineBound(this XYZ start, XYZ end)
        {
            if (start.DistanceTo(end) < Line.ShortCurveTolerance)
                return null;
            return Line.CreateBound(start, end);
        }

        /// <summary>
        /// The line through both points, bounded by them when asked.
        /// </summary>
        public static Line NewLine(XYZ start, XYZ end, bool bound)
        {
            return bound ? Line.CreateBound(start, end) : Line.CreateUnbound(start, (end - start).Normalize());
        }

        public static Line NewLineUnbound(XYZ origin, XYZ direction)
        {
            return Line.CreateUnbound(origin, direction);
        }

        /// <summary>
        /// The line lengthened by the given lengths before its start and after its end.
        /// </summary>
        public static Line LengthenLine(Line line, double atStart, double atEnd)
        {
            XYZ direction = line.Direction;
            return Line.CreateBound(line.GetEndPoint(0) - direction * atStart, line.GetEndPoint(1) + direction * atEnd);
        }

        public static bool IsLinesPerpendicular(this Line first, Line second)
        {
            return VectorUtils.IsVectorsPerpendicular(first.Direction, second.Direction);
        }

        /// <summary>
        /// True when both lines lie on one infinite line.
        /// </summary>
        public static bool IsLinesOverlappingVirtually(Line first, Line second)
        {
            if (!VectorUtils.IsVectorsEqualAnySide(first.Direction, second.Direction))
                return false;
            XYZ origin = first.IsBound ? first.GetEndPoint(0) : first.Origin;
            XYZ other = second.IsBound ? second.GetEndPoint(0) : second.Origin;
            XYZ offset = other - origin;
            return (offset - first.Direction * offset.DotProduct(first.Direction)).GetLength() < 1.0e-6;
        }

        /// <summary>
        /// The lines of the element's geometry with the transform that places them: identity for
        /// the element's own lines, the instance transform for lines of its type's geometry.
        /// </summary>
        public static List<Tuple<Transform, Line>> GetLinesFromElementGeometry(Element element, Options options)
        {
            var lines = new List<Tuple<Transform, Line>>();
            GeometryElement geometry = element?.get_Geometry(options);
            if (geometry == null)
                return lines;
            foreach (GeometryObject geometryObject in geometry)
            {
                if (geometryObject is Line line)
                    lines.Add(Tuple.Create(Transform.Identity, line));
                else if (geometryObject is GeometryInstance instance)
                    lines.AddRange(instance.GetSymbolGeometry().OfType<Line>().Select(l => Tuple.Create(instance.Transform, l)));
            }
            return lines;
        }

        /// <summary>
        /// Where the line crosses the faces of the wall, with the face hit.
        /// </summary>
        public static List<Tuple<XYZ, FaceAndTransfom>> FindIntersectionsWithFaces(this Line line, Element wall)
        {
            var result = new List<Tuple<XYZ, FaceAndTransfom>>();
            var options = new Options { ComputeReferences = true };
            foreach (Solid solid in IntersectionUtils.GetSolids(wall.get_Geometry(options)))
                foreach (Face face in solid.Faces)
                    if (face.Intersect(line, out IntersectionResultArray results) == SetComparisonResult.Overlap && results != null)
                        foreach (IntersectionResult r in results)
                            result.Add(Tuple.Create(r.XYZPoint, new FaceAndTransfom(face, Transform.Identity)));
            return result;
        }

        public static bool AreLinesEqual(Line x, Line y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return CurveUtils.GetEndPoint(x, 0).IsAlmostEqualTo(CurveUtils.GetEndPoint(y, 0))
                && CurveUtils.GetEndPoint(x, 1).IsAlmostEqualTo(CurveUtils.GetEndPoint(y, 1));
        }
    }
}
