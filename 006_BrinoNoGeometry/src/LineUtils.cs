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

        public static Line MakeLineUnbound(Line line)
        {
            return Line.CreateUnbound(line.IsBound ? line.GetEndPoint(0) : line.Origin, line.Direction);
        }

        /// <summary>
        /// The line with the end nearer the clicked point moved to the point (endIndex 0 for the
        /// start, 1 for the end); null when the line would be shorter than Revit's shortest curve.
        /// </summary>
        public static Line ExtendLineToPoint(Line line, XYZ point, XYZ clickedPoint, out int endIndex)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            endIndex = clickedPoint.DistanceTo(start) <= clickedPoint.DistanceTo(end) ? 0 : 1;
            return endIndex == 0 ? NewLineBound(point, end) : NewLineBound(start, point);
        }

        /// <summary>
        /// The line cut back to the plane, keeping the part on the side the plane's normal points
        /// to (or the other side when keepNormalSide is false); the line as it is when it does not
        /// cross the plane.
        /// </summary>
        public static Line TrimLineToPlane(Line line, Plane plane, bool keepNormalSide)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            double sign = keepNormalSide ? 1 : -1;
            double startSide = (start - plane.Origin).DotProduct(plane.Normal) * sign;
            double endSide = (end - plane.Origin).DotProduct(plane.Normal) * sign;
            if (startSide >= 0 && endSide >= 0 || startSide < 0 && endSide < 0)
                return line;
            XYZ cut = start + (end - start) * (startSide / (startSide - endSide));
            return (startSide >= 0 ? NewLineBound(start, cut) : NewLineBound(cut, end)) ?? line;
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
            return FindIntersectionsWithFaces(line, wall, new Options { ComputeReferences = true });
        }

        public static List<Tuple<XYZ, FaceAndTransfom>> FindIntersectionsWithFaces(this Line line, Element wall, Options options)
        {
            var result = new List<Tuple<XYZ, FaceAndTransfom>>();
            foreach (Solid solid in IntersectionUtils.GetSolids(wall.get_Geometry(options)))
                foreach (Face face in solid.Faces)
                    if (face.Intersect(line, out IntersectionResultArray results) == SetComparisonResult.Overlap && results != null)
                        foreach (IntersectionResult r in results)
                            result.Add(Tuple.Create(r.XYZPoint, new FaceAndTransfom(face, Transform.Identity)));
            return result;
        }

        public static Line ReverseLine(this Line line)
        {
            return Line.CreateBound(line.GetEndPoint(1), line.GetEndPoint(0));
        }

        public static Line MoveLine(this Line line, XYZ vector)
        {
            return Line.CreateBound(line.GetEndPoint(0) + vector, line.GetEndPoint(1) + vector);
        }

        public static XYZ GetCenter(this Line line)
        {
            return (line.GetEndPoint(0) + line.GetEndPoint(1)) / 2.0;
        }

        /// <summary>
        /// The foot of the point on the line taken as unbounded.
        /// </summary>
        public static XYZ GetPointOnLine(this Line line, XYZ point)
        {
            XYZ origin = line.IsBound ? line.GetEndPoint(0) : line.Origin;
            return origin + line.Direction * (point - origin).DotProduct(line.Direction);
        }

        public static bool IsPointOnAnyEnd(this Line line, XYZ point)
        {
            return line.GetEndPoint(0).IsAlmostEqualTo(point) || line.GetEndPoint(1).IsAlmostEqualTo(point);
        }

        public static XYZ GetHighestPoint(this Line line)
        {
            return line.GetEndPoint(0).Z >= line.GetEndPoint(1).Z ? line.GetEndPoint(0) : line.GetEndPoint(1);
        }

        public static XYZ GetLowestPoint(this Line line)
        {
            return line.GetEndPoint(0).Z < line.GetEndPoint(1).Z ? line.GetEndPoint(0) : line.GetEndPoint(1);
        }

        public static bool IsVertical(this Line line)
        {
            return line.Direction.IsParallel(XYZ.BasisZ);
        }

        /// <summary>
        /// The unit vector across the line, in its vertical plane, that points up.
        /// </summary>
        public static XYZ GetPerpendicularVectorToCurveUp(this Line line)
        {
            XYZ side = XYZ.BasisZ.CrossProduct(line.Direction);
            XYZ up = line.Direction.CrossProduct(side).Normalize();
            return up.Z < 0 ? up.Negate() : up;
        }

        public static Line OfLine(this Transform transform, Line line)
        {
            return Line.CreateBound(transform.OfPoint(line.GetEndPoint(0)), transform.OfPoint(line.GetEndPoint(1)));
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
