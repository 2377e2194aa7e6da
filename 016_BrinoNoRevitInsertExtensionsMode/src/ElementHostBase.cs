/*
 * Models a host element as a box described by three dimension lines (length, height and width) and
 * answers geometric questions about it: which line a detail rule lays out along, side lines
 * shifted onto a face, the six side planes, whether a point lies within or on the box, and which
 * directions and lines to use when searching for faces. Derived classes assign the three curves
 * and Center and supply faces, gravity point and category. Most members read the curves directly,
 * so they expect HasMeasures to be true. Side planes are built lazily on first request and cached
 * in a dictionary shared by the plane lookups.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Geometry;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using BrinoNo.Revit.InsertExtensions.Common.ExtensionMethods;
using BrinoNo.Revit.InsertExtensions.Model.Helpers;
using BrinoNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Revit.InsertExtensions.Model.Interfaces;

namespace BrinoNo.Revit.InsertExtensions.Model.Base;

using XYZEqualityComparer = Common.EqualityComparers.PointEqualityComparer;
using Location = BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

public abstract class ElementHostBase : IMeasurable
{
    #region Variables 

    private Document _doc;

    /// <summary>
    /// Dimension lines of the host box, assigned by derived classes. The side planes below sit at
    /// their end points, so each line spans the host from one face to the opposite one.
    /// </summary>
    protected Line _lengthCurve;
    protected Line _heightCurve;
    protected Line _widthCurve;
    /// <summary>
    /// Cache of the six face planes keyed by side. GetSidePlanes fills it on first call and every
    /// later call reuses it, so the planes match the curves as they were at that moment.
    /// </summary>
    private Dictionary<Location, Plane> _sidePlanes;
    protected IEqualityComparer<XYZ> _pointEqualityComparer;
    #endregion
    #region Constructor

    public abstract List<FaceAndTransfom> AllFaces { get; }
    public abstract List<Element> GetElementsInBoundingBox();
    public abstract FaceAndTransfom GetFarestFace(Line searchingLine, out XYZ intersectionPoint);
    public abstract XYZ GetGravityPoint();
    public abstract BuiltInCategory Category { get; }
    public ElementHostBase(Document doc)
    {
        _doc = doc;
        _pointEqualityComparer = new XYZEqualityComparer();
    }
    #endregion
    #region Properties
    public Line LengthCurve
    {
        get
        {
            return _lengthCurve;
        }
        protected set => _lengthCurve = value;
    }
    public Line HeightCurve
    {
        get
        {
            return _heightCurve;
        }
        protected set => _heightCurve = value;
    }
    public Line WidthCurve
    {
        get
        {
            return _widthCurve;
        }
        protected set => _widthCurve = value;
    }
    /// <summary>
    /// Sum of the three extents. It is never shorter than the box diagonal, so a search line
    /// reaching this far both ways from a point in the box passes every face. Example: extents 10,
    /// 2 and 1 give 13, so each search line is 26 long.
    /// </summary>
    public double FaceSearchingDistance
    {
        get => HeightCurve.Length + WidthCurve.Length + LengthCurve.Length;
    }
    /// <summary>
    /// All three curves must be set, since the measuring members dereference them without null
    /// checks.
    /// </summary>
    public bool HasMeasures
    {
        get => LengthCurve != null && HeightCurve != null && WidthCurve != null;
    }
    /// <summary>
    /// Yields width, length, then height. It is evaluated lazily, so each enumeration reads the
    /// fields' current values, including through the enumerable returned by GetDefiningLines.
    /// </summary>
    private IEnumerable<Line> _dimensionLines
    {
        get
        {
            yield return _widthCurve;
            yield return _lengthCurve;
            yield return _heightCurve;
        }
    }
    public XYZ Center { get; protected set; }
    #endregion
    #region Methods
    /// <summary>
    /// Point rules for side or height, and horizontal-side or height line rules, lay out along the
    /// length line. End point, vertical side line and end line rules lay out along the height line.
    /// Any other rule gives null, which callers must handle.
    /// </summary>
    public Line GetLayoutLine(SDRule rule)
    {

        if (rule.IsSidePointRule() ||
            rule.IsHeightPointRule() ||
            rule.IsHorizontalSideLineRule() ||
            rule.IsHeightLineRule() ||
            rule.IsHeightLineRuleCopy())
        {
            return _lengthCurve;
        }
        else if (rule.IsEndPointRule() ||
            rule.IsVerticalSideLineRule() ||
            rule.IsEndLineRule())
        {
            return _heightCurve;
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Finds the dimension line parallel to vector in either sense, checking height, then width,
    /// then length, and orients it to vector. It then shifts layoutLine along vector by half that
    /// line's length. Example: a width line of length 4 along +X and vector -X reverse the width
    /// line and move layoutLine 2 units toward -X. A vector matching no line returns layoutLine
    /// unmoved.
    /// </summary>
    public Line GetSideLine(XYZ vector, Line layoutLine)
    {
        Line sideFullLine;
        if (_heightCurve.Direction.IsAlmostEqualTo(vector))
        {
            sideFullLine = _heightCurve;
        }
        else if (_heightCurve.Direction.IsAlmostEqualTo(-vector))
        {
            sideFullLine = _heightCurve.ReverseLine();
        }
        else if (_widthCurve.Direction.IsAlmostEqualTo(vector))
        {
            sideFullLine = _widthCurve;
        }
        else if (_widthCurve.Direction.IsAlmostEqualTo(-vector))
        {
            sideFullLine = _widthCurve.ReverseLine();
        }
        else if (_lengthCurve.Direction.IsAlmostEqualTo(vector))
        {
            sideFullLine = _lengthCurve;
        }
        else if (_lengthCurve.Direction.IsAlmostEqualTo(-vector))
        {
            sideFullLine = _lengthCurve.ReverseLine();
        }
        else
        {
            return layoutLine;
        }
        return layoutLine.MoveLine(sideFullLine.Direction * (sideFullLine.Length / 2));
    }
    /// <summary>
    /// Left, Right, Front and Back move the height line and Top and Bottom move the length line.
    /// For any other location the line stays null; the overload answers joist locations itself and
    /// returns null for the rest.
    /// </summary>
    public Line GetSideLine(Location location)
    {
        Line lineToCalcMoving = null;
        switch (location)
        {
            case Location.Left:
            case Location.Right:
                lineToCalcMoving = HeightCurve;
                break;
            case Location.Top:
            case Location.Bottom:
                lineToCalcMoving = LengthCurve;
                break;
            case Location.Front:
            case Location.Back:
                lineToCalcMoving = HeightCurve;
                break;
        }
        return GetSideLine(location, lineToCalcMoving);
    }
    /// <summary>
    /// Moves lineToMove so its midpoint lands on the end of the dimension line that bounds the
    /// chosen side: width ends for Left and Right, height ends for Bottom and Top, and length ends
    /// for Front and Back. Joist locations return the unmoved length or height curve.
    /// </summary>
    public Line GetSideLine(Location location, Line lineToMove)
    {
        XYZ sidePoint = null;
        switch (location)
        {
            case Location.Left:
                sidePoint = WidthCurve.GetEndPoint(0);
                break;
            case Location.Right:
                sidePoint = WidthCurve.GetEndPoint(1);
                break;
            case Location.Top:
                sidePoint = HeightCurve.GetEndPoint(1);
                break;
            case Location.Bottom:
                sidePoint = HeightCurve.GetEndPoint(0);
                break;
            case Location.Front:
                sidePoint = LengthCurve.GetEndPoint(0);
                break;
            case Location.Back:
                sidePoint = LengthCurve.GetEndPoint(1);
                break;
            case Location.BottomJoists:
            case Location.TopJoists:
                return _lengthCurve;
            case Location.RightJoists:
                return _heightCurve;
        }

        if (lineToMove == null || sidePoint == null)
        {
            return null;
        }
        // Pure translation, so the line keeps its direction and length. Example: center (0,0,0)
        // and side point (0,-1.5,0) move the line by (0,-1.5,0).
        var moveVector = sidePoint - lineToMove.GetCenter();

        Line newLine = lineToMove.MoveLine(moveVector);
        return newLine;
    }
    /// <summary>
    /// Maps a side to the line measuring across it. Joist locations reuse the same three lines, and
    /// an unlisted location throws.
    /// </summary>
    public Line GetDimensionLine(Location location)
    {
        switch (location)
        {
            case Location.Left:
            case Location.Right:
            case Location.TopJoists:
                return WidthCurve;
            case Location.Top:
            case Location.Bottom:
            case Location.BottomJoists:
                return HeightCurve;
            case Location.Front:
            case Location.Back:
            case Location.RightJoists:
                return LengthCurve;
            default:
                throw new Exception("Invalid location value.");
        }
    }
    /// <summary>
    /// The first dimension line parallel to direction in either sense, checked width, length, then
    /// height. Returns null when none is parallel.
    /// </summary>
    public Line GetDimensionLine(XYZ direction)
    {
        if (direction.IsParallel(WidthCurve.Direction))
        {
            return WidthCurve;
        }
        else if (direction.IsParallel(LengthCurve.Direction))
        {
            return LengthCurve;
        }
        else if (direction.IsParallel(HeightCurve.Direction))
        {
            return HeightCurve;
        }
        return null;
    }
    /// <summary>
    /// Prefers the axis derived from world Z. It is used only when some dimension line is parallel
    /// to it; otherwise the plain location mapping applies.
    /// </summary>
    public Line GetDimensionLineByProject(Location location)
    {
        var tempDirection = GetDirectionByProject(location);

        if (_dimensionLines.Any(l => l.Direction.AreParallel(tempDirection)))
        {
            return GetDimensionLine(tempDirection);
        }

        return GetDimensionLine(location);
    }
    /// <summary>
    /// Projects the point onto the unbounded line through each dimension line. A projection is at
    /// zero distance from the bounded curve only when it falls within that line's extent. All three
    /// must pass, so the point must lie within the host's range along every axis.
    /// </summary>
    public bool IsPointInsideHost(XYZ point)
    {
        var pointHeightProjection = Line.CreateUnbound(HeightCurve.GetEndPoint(0), HeightCurve.Direction).GetPointOnLine(point);
        var pointLengthProjection = Line.CreateUnbound(LengthCurve.GetEndPoint(0), LengthCurve.Direction).GetPointOnLine(point);
        var pointWidthProjection = Line.CreateUnbound(WidthCurve.GetEndPoint(0), WidthCurve.Direction).GetPointOnLine(point);
        return
            HeightCurve.Distance(pointHeightProjection).IsDoublesEqual(0) &&
            LengthCurve.Distance(pointLengthProjection).IsDoublesEqual(0) &&
            WidthCurve.Distance(pointWidthProjection).IsDoublesEqual(0);
    }
    /// <summary>
    /// Uses the same projections but returns true as soon as any one of them satisfies
    /// IsPointOnAnyEnd for its line. The other two axes are not required to pass.
    /// </summary>
    public bool IsPointOnHost(XYZ point)
    {
        var pointHeightProjection = Line.CreateUnbound(HeightCurve.GetEndPoint(0), HeightCurve.Direction).GetPointOnLine(point);
        var pointLengthProjection = Line.CreateUnbound(LengthCurve.GetEndPoint(0), LengthCurve.Direction).GetPointOnLine(point);
        var pointWidthProjection = Line.CreateUnbound(WidthCurve.GetEndPoint(0), WidthCurve.Direction).GetPointOnLine(point);
        return HeightCurve.IsPointOnAnyEnd(pointHeightProjection) ||
               LengthCurve.IsPointOnAnyEnd(pointLengthProjection) ||
               WidthCurve.IsPointOnAnyEnd(pointWidthProjection);
    }
    /// <summary>
    /// Each plane passes through one end of a dimension line, with that line as its normal. At
    /// start points the normal is negated, so Left, Bottom and Front normals point back along their
    /// lines, and Right, Top and Back normals point forward.
    /// </summary>
    public IEnumerable<Plane> GetSidePlanes()
    {
        if (_sidePlanes != null)
        {
            return _sidePlanes.Values;
        }
        _sidePlanes = new Dictionary<Location, Plane>();
        _sidePlanes.Add(Location.Left, PlaneUtils.NewPlane(-WidthCurve.Direction, WidthCurve.GetEndPoint(0)));
        _sidePlanes.Add(Location.Right, PlaneUtils.NewPlane(WidthCurve.Direction, WidthCurve.GetEndPoint(1)));
        _sidePlanes.Add(Location.Bottom, PlaneUtils.NewPlane(-HeightCurve.Direction, HeightCurve.GetEndPoint(0)));
        _sidePlanes.Add(Location.Top, PlaneUtils.NewPlane(HeightCurve.Direction, HeightCurve.GetEndPoint(1)));
        _sidePlanes.Add(Location.Front, PlaneUtils.NewPlane(-LengthCurve.Direction, LengthCurve.GetEndPoint(0)));
        _sidePlanes.Add(Location.Back, PlaneUtils.NewPlane(LengthCurve.Direction, LengthCurve.GetEndPoint(1)));
        return _sidePlanes.Values;
    }
    /// <summary>
    /// Builds the cache if needed before the lookup. Only the six sides are stored, so joist
    /// locations throw ArgumentException.
    /// </summary>
    public Plane GetSidePlane(Location directionSearch)
    {
        if (_sidePlanes == null)
        {
            GetSidePlanes();
        }
        if (_sidePlanes.ContainsKey(directionSearch))
        {
            return _sidePlanes[directionSearch];
        }
        throw new ArgumentException("Invalid side value");
    }
    /// <summary>
    /// Intersects the line with every side plane and keeps only hits lying on the bounded line. Of
    /// these it takes the plane whose hit is nearest the line's start; with &lt;= a tie goes to the
    /// plane enumerated later. Returns null when the line reaches no side plane within its bounds.
    /// </summary>
    public Plane GetSidePlane(Line line)
    {
        var sidePlanes = GetSidePlanes();
        // -1 marks that no candidate exists yet, since real distances are never negative.
        double minLength = -1;
        var lineStartPoint = line.GetEndPoint(0);
        XYZ intersectionPoint = null;
        Plane sidePlane = null;
        foreach (var plane in sidePlanes)
        {
            intersectionPoint = plane.LinePlaneIntersection(line);
            if (intersectionPoint == null ||
                !line.Distance(intersectionPoint).IsDoublesEqual(0))
            {
                continue;
            }
            var length = lineStartPoint.DistanceTo(intersectionPoint);
            if (minLength == -1 || length <= minLength)
            {
                minLength = length;
                sidePlane = plane;
            }
        }
        return sidePlane;
    }
    /// <summary>
    /// Bound line centred on point. Example: point (0,0,0), direction (0,0,1) and distance 13 give
    /// (0,0,-13) to (0,0,13). The length scales with the direction vector's magnitude.
    /// </summary>
    public Line GetFaceSearchingLine(XYZ point, XYZ faceSearchingDirection)
    {
        return Line.CreateBound(point - faceSearchingDirection * FaceSearchingDistance, point + faceSearchingDirection * FaceSearchingDistance);
    }
    /// <summary>
    /// One search line through point for each searching direction of the side, so joist locations
    /// give two opposite lines.
    /// </summary>
    public virtual IEnumerable<Line> GetFaceSearchingLines(XYZ point, Location location, SDRule rule)
    {

        var faceSearchingDirections = GetFaceSearchingDirections(location, rule).ToList();
        return GetFaceSearchingLines(point, faceSearchingDirections);
    }
    public virtual IEnumerable<Line> GetFaceSearchingLines(XYZ point, IEnumerable<XYZ> faceSearchingDirections)
    {
        List<Line> lines = new List<Line>();
        foreach (var item in faceSearchingDirections)
        {
            lines.Add(GetFaceSearchingLine(point, item));
        }
        return lines;
    }
    /// <summary>
    /// The base class returns the offset unchanged; overrides can adjust it per insert direction.
    /// </summary>
    public virtual double GetOldSideOffset(Location insertDirection, double offset)
    {
        return offset;
    }
    public XYZ GetHigestPoint()
    {
        return GetTopBottomPoint(x => x.GetHighestPoint());
    }
    public XYZ GetLowestPoint()
    {
        return GetTopBottomPoint(x => x.GetLowestPoint());
    }
    /// <summary>
    /// Projects every point onto plane1 and then plane2, which gathers them onto the two planes'
    /// common line when the planes are not parallel. It drops near-duplicates and returns the
    /// segment between the two most distant projections, or null when there are no points.
    /// </summary>
    protected Line GetDimensionLine(Plane plane1, Plane plane2, IEnumerable<XYZ> points)
    {
        List<XYZ> projectedPoints = new List<XYZ>();
        foreach (var point in points)
        {
            XYZ projectedPoint = plane1.PointProjectionOnPlane(point);
            projectedPoint = plane2.PointProjectionOnPlane(projectedPoint);
            if (!projectedPoints.Any(p => p.IsAlmostEqualTo(projectedPoint)))
            {
                projectedPoints.Add(projectedPoint);
            }
        }
        var projectedLine = GetBiggestLine(projectedPoints);

        return projectedLine;
    }
    /// <summary>
    /// Recentres each dimension line on point, keeping directions and lengths. Center is not
    /// updated here.
    /// </summary>
    protected void MoveDimensionLinesToPoint(XYZ point)
    {
        _lengthCurve = _lengthCurve.MoveLine(point - _lengthCurve.GetCenter());
        _widthCurve = _widthCurve.MoveLine(point - _widthCurve.GetCenter());
        _heightCurve = _heightCurve.MoveLine(point - _heightCurve.GetCenter());
    }
    /// <summary>
    /// Sums the offsets of each projected line's midpoint from the common origin. Example: origin
    /// (0,0,0) and midpoints (5,0,0), (0,1,0) and (0,0,2) give (5,1,2).
    /// </summary>
    protected XYZ GetCenterPoint(Line projectedLength, Line projectedWidth, Line projectedHeight, XYZ projectionOrigin)
    {
        var dirLength = projectedLength.GetCenter() - projectionOrigin;
        var dirWidth = projectedWidth.GetCenter() - projectionOrigin;
        var dirHeight = projectedHeight.GetCenter() - projectionOrigin;
        return projectionOrigin + dirLength + dirWidth + dirHeight;
    }
    /// <summary>
    /// Two-pass farthest-point search: p1 is the point farthest from the first point, and p2 the
    /// point farthest from p1. Example: collinear values 3, 0 and 7 give p1 = 7 (4 away from 3,
    /// versus 3 for 0) and then p2 = 0, so the line runs 7 to 0.
    /// </summary>
    protected Line GetBiggestLine(IEnumerable<XYZ> points)
    {
        if (points.Count() == 0)
        {
            return null;
        }
        var from = points.First();
        var p1 = GetFarestPoint(from, points);
        var p2 = GetFarestPoint(p1, points);
        return Line.CreateBound(p1, p2);
    }
    /// <summary>
    /// The strict comparison keeps the first of equally distant points. When every point coincides
    /// with from, from itself is returned.
    /// </summary>
    protected XYZ GetFarestPoint(XYZ from, IEnumerable<XYZ> points)
    {
        XYZ p = from;
        double maxLen = 0;
        foreach (var item in points)
        {

            var len = item.DistanceTo(from);
            if (len > maxLen)
            {
                maxLen = len;
                p = item;
            }

        }
        return p;
    }
    /// <summary>
    /// Takes the point getLinePoint picks on each dimension line and adds the three offsets from
    /// Center, combining one extreme per axis into a single corner-like point.
    /// </summary>
    private XYZ GetTopBottomPoint(Func<Line, XYZ> getLinePoint)
    {
        var heightPoint = getLinePoint(HeightCurve) - Center;
        var lengthPoint = getLinePoint(LengthCurve) - Center;
        var widthPoint = getLinePoint(WidthCurve) - Center;
        return Center + heightPoint + lengthPoint + widthPoint;
    }
    /// <summary>
    /// Returns the up vector and writes the left direction to the out parameter. When the length
    /// line is vertical, both come from the height and width lines. Otherwise left is the negated
    /// cross product of length and up. Example: length +X and up +Z give X×Z = -Y, which is negated
    /// to +Y.
    /// </summary>
    public XYZ GetTopLeftDirectionConnectionLogic(out XYZ leftDirection)
    {
        var lineLength = LengthCurve;
        XYZ vectorUp;
        if (lineLength.IsVertical())
        {
            vectorUp = HeightCurve.Direction;
            leftDirection = WidthCurve.Direction;
        }
        else
        {
            vectorUp = lineLength.GetPerpendicularVectorToCurveUp();
            leftDirection = lineLength.Direction.CrossProduct(vectorUp).Negate();
        }
        return vectorUp;
    }
    public IEnumerable<Line> GetDefiningLines()
    {
        return _dimensionLines;
    }
    /// <summary>
    /// Compares searchDirection with the first searching direction of Left, Right, Top, Front and
    /// Back, using project-based directions when topByProject is set. The first matching side is
    /// returned. Bottom is not in the table, so it is never matched. When nothing matches or a
    /// lookup throws, the fallback tJoinsSearchingDirection is returned.
    /// </summary>
    public Location? GetSingleLocationFormDoubleLocationAndSearchingDirection(XYZ searchDirection, bool topByProject, Location? tJoinsSearchingDirection)
    {
        try
        {
            Dictionary<Location, XYZ> topLefts = null;
            if (topByProject)
            {
                topLefts = new Dictionary<Location, XYZ>()
                {
                { Location.Left, GetSearchingDirectionsByProject(Location.Left).FirstOrDefault()},
                { Location.Right, GetSearchingDirectionsByProject(Location.Right).FirstOrDefault()},
                { Location.Top, GetSearchingDirectionsByProject(Location.Top).FirstOrDefault()},
                { Location.Front, GetSearchingDirectionsByProject(Location.Front).FirstOrDefault()},
                { Location.Back, GetSearchingDirectionsByProject(Location.Back).FirstOrDefault()},
                };
            }
            else
            {
                topLefts = new Dictionary<Location, XYZ>()
                {
                { Location.Left, GetSearchingDirections(Location.Left).FirstOrDefault()},
                { Location.Right, GetSearchingDirections(Location.Right).FirstOrDefault()},
                { Location.Top, GetSearchingDirections(Location.Top).FirstOrDefault()},
                { Location.Front, GetSearchingDirections(Location.Front).FirstOrDefault()},
                { Location.Back, GetSearchingDirections(Location.Back).FirstOrDefault()},
                };
            }
            foreach (var tl in topLefts)
            {
                if (searchDirection.IsVectorsEqual(tl.Value))
                {
                    return tl.Key;
                }
            }
        }
        catch
        {

        }

        return tJoinsSearchingDirection;
    }
    /// <summary>
    /// The rule's ReverseBeam setting decides whether the project-based directions are used.
    /// </summary>
    public IEnumerable<XYZ> GetFaceSearchingDirections(Location location, SDRule rule)
    {
        return GetFaceSearchingDirections(location, rule.DetailSettings.ReverseBeam);
    }
    public IEnumerable<XYZ> GetFaceSearchingDirections(Location location, bool topByProject)
    {
        IEnumerable<XYZ> searchingDirections = (topByProject) ? GetSearchingDirectionsByProject(location) : GetSearchingDirections(location);
        foreach (var direction in searchingDirections)
        {
            yield return direction;
        }
    }
    /// <summary>
    /// Each side gets the outward direction that matches its side plane: width for Left and Right,
    /// height for Top and Bottom, length for Front and Back. Joist locations yield both opposite
    /// directions of one axis, and unlisted locations yield nothing.
    /// </summary>
    public IEnumerable<XYZ> GetSearchingDirections(Location location)
    {
        var normal = _lengthCurve.Direction;
        switch (location)
        {
            case Location.Left:
                yield return -_widthCurve.Direction;
                break;
            case Location.Right:
                yield return _widthCurve.Direction;
                break;
            case Location.Top:
                yield return _heightCurve.Direction;
                break;
            case Location.Bottom:
                yield return -_heightCurve.Direction;
                break;
            case Location.Front:
                yield return -normal;
                break;
            case Location.Back:
                yield return normal;
                break;
            case Location.TopJoists:
                yield return -_widthCurve.Direction;
                yield return _widthCurve.Direction;
                break;
            case Location.BottomJoists:
                yield return _heightCurve.Direction;
                yield return -_heightCurve.Direction;
                break;
            case Location.RightJoists:
                yield return -normal;
                yield return normal;
                break;
        }


    }
    /// <summary>
    /// Falls back to the host-based directions when no dimension line is parallel to the
    /// world-derived axis. Otherwise Top, Right and Front use that axis as is, Bottom, Left and
    /// Back negate it, and joist locations yield both senses.
    /// </summary>
    public IEnumerable<XYZ> GetSearchingDirectionsByProject(Location location)
    {
        var tempDirection = GetDirectionByProject(location);

        bool useByProject = _dimensionLines.Any(l => l.Direction.AreParallel(tempDirection));
        if (!useByProject)
        {
            var searchDirections = GetSearchingDirections(location);
            foreach (var direction in searchDirections)
            {
                yield return direction;
            }
            yield break;
        }

        switch (location)
        {
            case Location.Top:
            case Location.Right:
            case Location.Front:
                yield return tempDirection;
                break;
            case Location.Bottom:
            case Location.Left:
            case Location.Back:
                yield return -tempDirection;
                break;
            case Location.BottomJoists:
            case Location.TopJoists:
            case Location.RightJoists:
                yield return tempDirection;
                yield return -tempDirection;
                break;
            default:
                yield break;
        }
        yield break;
    }
    /// <summary>
    /// Builds an axis from world Z rather than from the host curves alone. For Top and Bottom, a
    /// horizontal height line gives length × height with Z forced non-negative; otherwise world Z
    /// is used. Left and Right cross length with Z, or height with Z when length is +Z. Front and
    /// Back cross height with Z, or width with Z when height is +Z. Example: length +X gives X×Z =
    /// -Y for Left.
    /// </summary>
    public XYZ GetDirectionByProject(Location location)
    {
        XYZ tempDirection;
        switch (location)
        {
            case Location.Top:
            case Location.Bottom:
            case Location.BottomJoists:
                if (HeightCurve.Direction.Z.IsDoublesEqual(0))
                {
                    tempDirection = LengthCurve.Direction.CrossProduct(HeightCurve.Direction);
                    tempDirection = new XYZ(tempDirection.X, tempDirection.Y, Math.Abs(tempDirection.Z));
                }
                else
                {
                    tempDirection = XYZ.BasisZ;
                }
                break;
            case Location.Left:
            case Location.Right:
            case Location.TopJoists:
                tempDirection = (LengthCurve.Direction.IsAlmostEqualTo(XYZ.BasisZ)) ?
                    HeightCurve.Direction.CrossProduct(XYZ.BasisZ) :
                    LengthCurve.Direction.CrossProduct(XYZ.BasisZ);
                break;
            case Location.Front:
            case Location.Back:
            case Location.RightJoists:
                tempDirection = (HeightCurve.Direction.IsAlmostEqualTo(XYZ.BasisZ)) ?
                    WidthCurve.Direction.CrossProduct(XYZ.BasisZ) :
                    HeightCurve.Direction.CrossProduct(XYZ.BasisZ);
                break;
            default:
                throw new ArgumentException("Invalid location value");
        }
        return tempDirection;
    }
    /// <summary>
    /// TopBack and TopBackCenter connections flip the sense for the Bottom and Top sides: +height
    /// for Bottom and -height for Top. For any other location they fall through to the general
    /// switch, where they are not listed and so return null. Bottom-type connections give -height,
    /// top-type connections give +height, and any other connection gives null.
    /// </summary>
    public XYZ GetFaceSearchingDirection(ConnectionDirection connectionDirection, Location location)
    {
        if (connectionDirection == ConnectionDirection.TopBack || connectionDirection == ConnectionDirection.TopBackCenter)
        {
            switch (location)
            {
                case Location.Bottom:
                    return HeightCurve.Direction;
                case Location.Top:
                    return -HeightCurve.Direction;
                default:
                    break;
            }
        }
        switch (connectionDirection)
        {
            case ConnectionDirection.Bottom:
            case ConnectionDirection.BottomFront:
            case ConnectionDirection.BottomBack:
                return -HeightCurve.Direction;
            case ConnectionDirection.TopFront:
            case ConnectionDirection.Top:
            case ConnectionDirection.TopCenter:
                return HeightCurve.Direction;
        }
        return null;
    }
    /// <summary>
    /// Directions come from the up and left vectors of GetTopLeftDirectionConnectionLogic. Joist
    /// left, right and any connections use the length line instead, and unlisted connections return
    /// null.
    /// </summary>
    public XYZ GetFaceSearchingDirection(ConnectionDirection connectionDirection)
    {
        var vectorUp = GetTopLeftDirectionConnectionLogic(out XYZ leftDirection);
        List<Plane> connectingPlanes = new List<Plane>();
        switch (connectionDirection)
        {
            case ConnectionDirection.TopLeft:
            case ConnectionDirection.TopRight:
            case ConnectionDirection.TopJoists:
                return leftDirection;
            case ConnectionDirection.BottomLeft:
                return -leftDirection;
            case ConnectionDirection.TopFront:
                return vectorUp;
            case ConnectionDirection.BottomFront:
                return -vectorUp;
            case ConnectionDirection.TopBack:
                return vectorUp;
            case ConnectionDirection.BottomJoists:
                return leftDirection;
            case ConnectionDirection.LeftJoists:
                return -LengthCurve.Direction;//we use Length Cause there we want straight that it went from left to right/
            case ConnectionDirection.RightJoists:
                return LengthCurve.Direction;//we use Length Cause there we want straight that it went from left to right/
            case ConnectionDirection.AnyJoists:
                return -LengthCurve.Direction;//we use Length Cause there we want straight that it went from left to right/
            default:
                return null;
        }


    }
    #endregion
}
