/*
 * Finds the faces and edges that a dimension line crosses in Revit elements, pairs intersection
 * points with geometry references inside DimensionedElement entries added to a caller's list, maps
 * point elevations onto model levels, and moves the form's _endPoint so a dimension lies across a
 * location line. The face, edge and curve tests build on each other: geometry is usable when it is
 * a planar face whose normal is parallel to the dimension line, or a straight edge perpendicular
 * to it. The point methods share the form's _uiApp, _startPoint and _endPoint fields.
 * ProjectGoodPoint overwrites _endPoint and then passes it through FixEndPointInSectionView, whose
 * Z handling depends on flags filled by ResetXorYorZ and on checkBoxKilnoti.
 */
#region Namespaces

using Ac;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Application = Autodesk.Revit.ApplicationServices.Application;
using System.Data;
using System.Data.OleDb;
using Autodesk.Revit.UI.Selection;
using rv = BrinoNo.Revit;
using double_ = System.Double;
using ElementId = Autodesk.Revit.DB.ElementId;
using System.Data.SqlClient;
using BrinoNo.ElementExtentions;
using BrinoNo.Geometry;
using BrinoNo.ElementUtils;

#endregion

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// True for the four plan view types tested; every other view type, including sections and
        /// 3D views, gives false.
        /// </summary>
        bool IsPlanView(ViewType viewType)
        {
            if (viewType == ViewType.FloorPlan || viewType == ViewType.CeilingPlan || viewType == ViewType.EngineeringPlan || viewType == ViewType.AreaPlan)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true only when there is exactly one intersection per face and every face is
        /// planar with a normal parallel to myLine; a single non-planar or tilted face rejects the
        /// whole set. Two empty lists give true, since the counts match and the loop does not run.
        /// </summary>
        bool CheckIfFloorsNeedDimensioningFromBottoTopFace(List<XYZ> intersections,List<Face> faces, Line myLine)
        {
            // we check weather all faces which are being dimensioned have geometry with same direction as line 
            if (intersections.Count != faces.Count)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < faces.Count; i++)
                {
                    if (faces[i] is PlanarFace)
                    {
                        if (!IsFaceAndLineOrientationEqual(faces[i], myLine))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Returns faces taken from floor.get_Geometry(geometryOptions), not the input faces
        /// themselves: for each solid in that geometry and each input face, the first solid face
        /// that matches by IsFacesEqual is added. Non-solid geometry objects are skipped, and the
        /// result follows the order of floorFaces within each solid. A face without a match is left
        /// out, so the result can be shorter than floorFaces.
        /// </summary>
        List<Face> GetBottomFaces(Floor floor,List<Face> floorFaces, Options geometryOptions)
        {
            //bottom faces of floors may have different identical faces then floorFaces
            // So for each floor we cycle through all solids elements geometry faces end return the equal ones for further use
            List<Face> bottomFloorFaces = new List<Face>();
            GeometryElement geometryElement
                             = floor.get_Geometry(geometryOptions);
            foreach (GeometryObject obj in geometryElement)
            {
                Solid geomSolid = obj as Solid;
                if (geomSolid != null)
                {
                    foreach (var face in floorFaces)
                    {
                        foreach (Face f in geomSolid.Faces)
                        {
                            if (IsFacesEqual(face, f))
                            {
                                bottomFloorFaces.Add(f);
                                // Stops at the first match, so one input face contributes at most
                                // one face per solid.
                                break;
                            }
                        }
                    }
                }
            }
            return bottomFloorFaces;
        }

        /// <summary>
        /// Compares only the first edge loop of each face, edge by edge at the same index, using
        /// both curve endpoints in order. Faces are unequal when their loop counts differ, when
        /// either has null or empty loops, or when f's first loop is shorter. f may have extra
        /// trailing edges beyond those of face and still match. The same edges listed from a
        /// different starting edge or in the other direction do not match.
        /// </summary>
        bool IsFacesEqual(Face face, Face f)
        {
            if (face.EdgeLoops != null && f.EdgeLoops != null)
            {
                if (face.EdgeLoops.Size == f.EdgeLoops.Size)
                {
                    if (!face.EdgeLoops.IsEmpty)
                    {
                        EdgeArray faceLoop = face.EdgeLoops[0];
                        EdgeArray fLoop = f.EdgeLoops[0];
                        if (fLoop.Size < faceLoop.Size)
                        {
                            return false;
                        }
                        for (int i = 0; i < faceLoop.Size; i++)
                        {
                            if (!IsCurvesEqual(faceLoop[i].AsCurve(), fLoop[i].AsCurve()))
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Endpoint 0 must match endpoint 0 and endpoint 1 must match endpoint 1 by
        /// IsAlmostEqualTo, so a curve and its reversed copy count as different.
        /// </summary>
        private bool IsCurvesEqual(Curve curve, Curve curve_2)
        {
            if (CurveUtils.GetEndPoint(curve, 0).IsAlmostEqualTo(CurveUtils.GetEndPoint(curve_2, 0)))
            {
                if (CurveUtils.GetEndPoint(curve, 1).IsAlmostEqualTo(CurveUtils.GetEndPoint(curve_2, 1)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For the floor, collects every straight edge of each planar face's first loop that runs
        /// perpendicular to myLine. It then keeps only the two outermost of these edges along the
        /// line as the dimension references. Each kept point is the projection of the edge's start
        /// point onto myLine. With fewer than two surviving edges no point is added, and whether
        /// the element is still appended depends on its References being non-null.
        /// </summary>
        void CheckAndAddFloorDimensionedElementsFromFaceEdges(List<Face> faces, List<DimensionedElement> dimensionElements, Floor floor, Line myLine)
        {
            // we are here trying to find out the outmost edges of the first and last side of direct dimensioning
            if (floor != null && faces != null && myLine != null)
            {
                DimensionedElement dimensionedElement = new DimensionedElement(floor.Id, floor.Category.Id);
                List<Edge> myEdges = new List<Edge>();
                foreach (var face in faces)
                {
                    if (face is PlanarFace)
                    {
                        PlanarFace pfce = face as PlanarFace;
                        if (pfce.EdgeLoops != null)
                        {
                            if (!pfce.EdgeLoops.IsEmpty)
                            {
                                EdgeArray edgeArray = pfce.EdgeLoops[0];
                                var edgesUpright = GetEdgesUprightToDirection(edgeArray, myLine.Direction);
                                foreach (Edge edge in edgesUpright)
                                {
                                    myEdges.Add(edge);
                                }
                            }
                        }
                    }
                }


                // Each key is the distance from myLine's first endpoint to the projection of the
                // edge's start point. For a line from (0,0,0) to (10,0,0), edges starting at x = 2
                // and x = 7 get keys 2 and 7, so after sorting the first and last entries are the
                // nearest and farthest edges.
                List<KeyValuePair<double, Edge>> edgeKeyPairs = new List<KeyValuePair<double, Edge>>();
                foreach (Edge edge in myEdges)
                {
                    // Edges without a reference cannot be used in a dimension, so they are left
                    // out before sorting.
                    if (edge.Reference != null)
                    {
                        IntersectionResult res = myLine.Project(CurveUtils.GetEndPoint(edge.AsCurve(), 0));
                        if (res.XYZPoint != null)
                        {
                            var pair = new KeyValuePair<double, Edge>(res.XYZPoint.DistanceTo(CurveUtils.GetEndPoint(myLine, 0)), edge);
                            edgeKeyPairs.Add(pair);
                        }
                    }
                }
                edgeKeyPairs = edgeKeyPairs.OrderBy(x => x.Key).ToList();
                // Filtering after sorting keeps the order, so First and Last below still mark the
                // extremes among the edges that really cross the line.
                AreEdgesPassingThroughLine(ref edgeKeyPairs, myLine);
                if (edgeKeyPairs.Count >= 2)
                {
                    dimensionedElement.AddPointAndReference(myLine.Project(CurveUtils.GetEndPoint(edgeKeyPairs.First().Value.AsCurve(), 0)).XYZPoint,edgeKeyPairs.First().Value.Reference);
                    dimensionedElement.AddPointAndReference(myLine.Project(CurveUtils.GetEndPoint(edgeKeyPairs.Last().Value.AsCurve(), 0)).XYZPoint, edgeKeyPairs.Last().Value.Reference);
                }
                if (dimensionedElement.References != null)
                {
                    dimensionElements.Add(dimensionedElement);
                }
            }
        }

        /// <summary>
        /// Replaces the list through ref with a new one that holds only edges the dimension line
        /// crosses inside the edge. The edge's start point is projected onto myLine, and that point
        /// is projected back onto the edge; if it lands on an endpoint, the edge only reaches
        /// toward the line and is dropped. Example with myLine along X at y = 0: an edge from
        /// (2,-1,0) to (2,1,0) projects back to (2,0,0), an interior point, and is kept. An edge
        /// from (2,1,0) to (2,3,0) projects back to its endpoint (2,1,0) and is dropped.
        /// </summary>
        private void AreEdgesPassingThroughLine(ref List<KeyValuePair<double, Edge>> outerEdges, Line myLine)
        {
            // As we just take the edges current face geometry and check only edge's points and take the ones we need to dimension
            // here we check if edges actually really pass through the line
            // but we don't get the the same right edge as we get edge's point and check if it lies exactly on curve, it does'n pass therefor should be disregarded. So we exclude those kind of edges
            List<KeyValuePair<double, Edge>> filteredKeyPairs = new List<KeyValuePair<double, Edge>>();
            foreach (KeyValuePair<double, Edge> edgekey in outerEdges)
            {
                Curve crv = edgekey.Value.AsCurve();
                IntersectionResult resp = myLine.Project(CurveUtils.GetEndPoint(crv, 0));
                if (resp.XYZPoint != null)
                {
                    IntersectionResult res = crv.Project(resp.XYZPoint);
                    if (res.XYZPoint != null)
                    {
                        if (res.XYZPoint.IsAlmostEqualTo(CurveUtils.GetEndPoint(crv, 0)) || res.XYZPoint.IsAlmostEqualTo(CurveUtils.GetEndPoint(crv, 1)))
                        {
                            continue;
                        }
                        else
                        {
                            filteredKeyPairs.Add(edgekey);
                        }
                    }
                }
            }
            outerEdges = filteredKeyPairs;
        }

     

        /// <summary>
        /// The raw dot product is tested against ±1e-9, so for unit vectors this is a near-exact
        /// perpendicularity test; longer vectors scale the product. Zero-length vectors would give
        /// a dot product of 0, so they are rejected explicitly. Example: (1,0,0) and (0,1,0) give 0
        /// and return true.
        /// </summary>
        public bool IsUpright(XYZ direction1, XYZ direction2)
        {
            // we find out weather given directions are upright to each other or not
            var dotProduct = direction1.DotProduct(direction2);
            if (dotProduct > -0.000000001 && dotProduct < 0.000000001)
            {
                if (!direction1.IsZeroLength() && !direction2.IsZeroLength())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same dot product test as IsUpright but without the zero-length check, so a zero
        /// vector counts as perpendicular to any direction.
        /// </summary>
        public bool IsUprightWalls(XYZ direction1, XYZ direction2)
        {
            // we find out weather given directions are upright to each other or not
            var dotProduct = direction1.DotProduct(direction2);
            if (dotProduct > -0.000000001 && dotProduct < 0.000000001)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps only edges whose curve is a straight Line perpendicular to neededDirection. Cyclic
        /// curves are skipped before the cast, and other non-line curves fail the cast and are
        /// skipped as well.
        /// </summary>
        List<Edge> GetEdgesUprightToDirection(EdgeArray edgeArray, XYZ neededDirection)
        {
            // As dimensioning is happening upright to geonetries of curves, so here we find out all the curves which needed to project future points
            Curve cv = null;
            List<Edge> edges = new List<Edge>();
            foreach (Edge edge in edgeArray)
            {
                cv = edge.AsCurve();
                if (!cv.IsCyclic)
                {
                    Line line = cv as Line;
                    if (line != null && IsUpright(line.Direction, neededDirection))
                    {
                        edges.Add(edge);
                    }
                }
            }
            return edges;
        }

        /// <summary>
        /// Pairs intersections[i] with faces[i] for the first min(intersections.Count, faces.Count)
        /// entries, keeping a pair only when the face is planar with a normal parallel to myLine.
        /// The count argument is replaced by that minimum before use. All pairs for the element go
        /// into one DimensionedElement built from the element id and its category id.
        /// </summary>
        void CheckAndAddDimensionedElementsToList(List<XYZ> intersections, List<Face> faces, List<DimensionedElement> dimensionElements, Element el, Line myLine, int count)
        {
            if (intersections.Count < faces.Count)
            {
                count = intersections.Count;
            } else
            {
                count = faces.Count;
            }
            // we check the first and last references - faces and add final intersection points for both faces with given count as a reference
            // We loop throug all required intersection points to find out all the faces, checking weather it is upright to line for secure and make correct dimensions
            // We finally add all this data to reference and intersetion points list as List<references> and List<xyzpoints> what makes our dimension
            if (el != null && el.Category != null && faces != null && intersections != null && myLine != null)
            {
                DimensionedElement dimensionedElement = new DimensionedElement(el.Id, el.Category.Id);
                for (int i = 0; i < count; i++)
                {
                    if (faces.Count < i)
                    {
                        continue;
                    }
                    if (IsFaceAndLineOrientationEqual(faces[i], myLine))
                    {
                        dimensionedElement.AddPointAndReference(intersections[i], faces[i].Reference);
                    }
                }
                if (dimensionedElement.References != null)
                {
                    dimensionElements.Add(dimensionedElement);
                }
            }
        }

        /// <summary>
        /// Only floor elements are handled; for any other category nothing is added. The reference
        /// used is the start point reference of the highest edge in the face's first loop, and it
        /// is added to dimElement together with the given intersection point.
        /// </summary>
        void CheckAndAddUnparallelReferencesToList(XYZ intersectionPoint, Face face, List<DimensionedElement> dimensionElements, DimensionedElement dimElement, Element el, Line myLine)
        {
            // for floors we take the most upper edge of the face and add its end point reference with the intersection point
            if (el.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Floors)
            {
                if (face.EdgeLoops != null)
                {
                    if (!face.EdgeLoops.IsEmpty)
                    {
                        EdgeArray edges = face.EdgeLoops[0];
                        if (!edges.IsEmpty)
                        {
                            Edge edge = GetMostUpperEdge(edges);
                            Reference reference = edge.GetEndPointReference(0);
                            if (reference != null)
                            {
                                dimElement.AddPointAndReference(intersectionPoint, reference);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the edges and keeps the one whose higher endpoint is at least the best high value
        /// so far and whose other endpoint is at least the best low value, checking both endpoint
        /// orders. Ties within 0.0001 count as equal, so later edges win ties. Example: edges with
        /// endpoint heights (0,0), (3,3) and (3,0) give (3,3), because (3,0) matches the high value
        /// 3 but its low end 0 is below 3. An empty array returns null.
        /// </summary>
        Edge GetMostUpperEdge(EdgeArray edgeArray)
        {
            //we get the highest face curve from all geometry faces which need to be dimensioned 
            Edge uppEdge = null;
            // Both trackers start at Double.MinValue, so the first edge with finite coordinates
            // always replaces them.
            double maxZ = Double.MinValue;
            double secondMaxZ = Double.MinValue;
            Curve curve = null;
            foreach (Edge edge in edgeArray)
            {
                curve = edge.AsCurve();
                XYZ firstPoint = CurveUtils.GetEndPoint(curve, 0);
                XYZ secondPoint = CurveUtils.GetEndPoint(curve, 1);
                if (Math.Abs(maxZ - firstPoint.Z) < 0.0001 || firstPoint.Z > maxZ)
                {
                    if (Math.Abs(secondMaxZ - secondPoint.Z) < 0.0001 || secondPoint.Z > secondMaxZ)
                    {
                        maxZ = firstPoint.Z;
                        secondMaxZ = secondPoint.Z;
                        uppEdge = edge;
                    }
                }
                if (Math.Abs(maxZ - secondPoint.Z) < 0.0001 || secondPoint.Z > maxZ)
                {
                    if (Math.Abs(secondMaxZ - firstPoint.Z) < 0.0001 || firstPoint.Z > secondMaxZ)
                    {
                        maxZ = secondPoint.Z;
                        secondMaxZ = firstPoint.Z;
                        uppEdge = edge;
                    }
                }
            }
            return uppEdge;
        }

        /// <summary>
        /// Parallel here means the planar face normal equals myLine's direction or its negation,
        /// within the 0.0001 tolerance passed to the comparison, so a face pointing either way
        /// along the line qualifies. Null arguments and non-planar faces give false.
        /// </summary>
        bool IsFaceAndLineOrientationEqual(Face face, Line myLine)
        {
            if (face == null || myLine == null)
            {
                return false;
            }
            // we check if the face normal is parallel to the line direction
            if (face is PlanarFace)
            {
                var pface = face as PlanarFace;
                if (pface.FaceNormal.IsTwoPointsEqualByDoubleComparison(myLine.Direction, 0.0001) || pface.FaceNormal.Negate().IsTwoPointsEqualByDoubleComparison(myLine.Direction, 0.0001))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True when p_3 lies strictly between p and p_2, in either order. For example, p = 1, p_2
        /// = 5, p_3 = 3 gives true, as does p = 5, p_2 = 1; a p_3 equal to either end gives false.
        /// </summary>
        bool IsPointBetweenPoints(double p, double p_2, double p_3)
        {
            if ((p < p_3 && p_3 < p_2) || (p_2 < p_3 && p > p_3))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Filters to elements whose category is Windows or Doors; an empty input returns an empty
        /// list.
        /// </summary>
        IList<Element> GetWindowsAndDoorsRromElementList(IList<Element> intersectingElements)
        {
            //Here we gather List of doors and windows in order to the doors and windows geometries to be dimensioned as one-of-multiple walls from levels
            List<Element> elements = new List<Element>();
            if (intersectingElements.Count > 0)
            {
                int windowsCatId = (int)BuiltInCategory.OST_Windows;
                int doorsCatId = (int)BuiltInCategory.OST_Doors;
                elements = intersectingElements.Where(x => x.Category.Id.IntegerValue == windowsCatId || x.Category.Id.IntegerValue == doorsCatId).ToList();
            }
            return elements;
        }

        /// <summary>
        /// Returns the level whose elevation band contains the point's Z. A band runs from one
        /// level up to but not including the next, with levels sorted by ProjectElevation. With at
        /// least two levels, a Z within 0.0001 of a level returns that level. Example with levels
        /// at 0, 3 and 6: Z = 4 returns the level at 3, Z = 7 returns the level at 6, and Z = -1
        /// returns null. With no levels the result is null.
        /// </summary>
        Level GetLevelFromStartPoint(XYZ _startPoint, UIApplication _uiApp)
        {
            double needtedEleveation = _startPoint.Z;
            FilteredElementCollector fec = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            IList<Element> elements = fec.OfCategory(BuiltInCategory.OST_Levels).ToElements();
            List<Level> levels = new List<Level>();
            // we gather all levels of the model
            foreach (Element element in elements)
            {
                Level level = element as Level;
                if (level != null)
                {
                    try
                    {
                        levels.Add(level);
                    }
                    catch (Exception) { }
                }
            }
            // Sorting is needed because the loop compares each level only with the one before it.
            levels = levels.OrderBy(level => level.ProjectElevation).ToList();
            Level lowerLevel = null;
            foreach (Level level in levels)
            {
                if (lowerLevel == null)
                {
                    lowerLevel = level;
                    continue;
                }
                if (needtedEleveation >= lowerLevel.ProjectElevation && needtedEleveation < level.ProjectElevation)
                {
                    return lowerLevel;
                }
                else if (Math.Abs(needtedEleveation - level.ProjectElevation) < 0.0001)
                {
                    return level;
                }
                else if (Math.Abs(needtedEleveation - lowerLevel.ProjectElevation) < 0.0001)
                {
                    return lowerLevel;
                }
                else
                {
                    lowerLevel = level;
                }
            }
            // Reaching here means no band matched: Z is above the highest level or below the
            // lowest, or the model has a single level. The highest level is returned only when Z
            // is strictly above it.
            if (lowerLevel != null)
            {
                if (needtedEleveation > lowerLevel.ProjectElevation)
                {
                    return lowerLevel;
                }
                else
                {
                    return null;
                }
            }
            return lowerLevel;
        }
        /// <summary>
        /// Moves _endPoint to the projection of _startPoint onto a guide line through an lcLine
        /// endpoint. The guide line's direction is lcLine's direction crossed with a basis axis
        /// chosen from the ResetXorYorZ flags. The method does nothing when the current start and
        /// end points already form a line that IsUpright accepts against lcLine.
        /// </summary>
        public void ProjectGoodPoint(Line lcLine)
        {
            if (IsEndPointProjectedAsPerpendicularLine(lcLine))
            {
                return;
            }
            Autodesk.Revit.Creation.Application app = _uiApp.Application.Create;
            XYZ locationNormal = (CurveUtils.GetEndPoint(lcLine, 1) - CurveUtils.GetEndPoint(lcLine, 0)).Normalize();
            Plane locationPlane = PlaneUtils.NewPlane(locationNormal, CurveUtils.GetEndPoint(lcLine, 1));
            Line sideLine = LineUtils.NewLineBound(_startPoint, CurveUtils.GetEndPoint(lcLine, 1));
            XYZ startingLineXYZNormal = (CurveUtils.GetEndPoint(lcLine, 0) - _startPoint).Normalize();
            XYZ endLineLineXYZNormal = (CurveUtils.GetEndPoint(lcLine, 1) - _startPoint).Normalize();
            XYZ endingXYZNormal = (_endPoint - _startPoint).Normalize();
            Plane startingColumnPlane = PlaneUtils.NewPlane(startingLineXYZNormal, _startPoint);
            Plane endingColumnPlane = PlaneUtils.NewPlane(endLineLineXYZNormal, _startPoint);
            Plane sideEndPlane = PlaneUtils.NewPlane(endingXYZNormal, _startPoint);
            Line reversedLocationLine = LineUtils.NewLineBound(CurveUtils.GetEndPoint(lcLine, 1), CurveUtils.GetEndPoint(lcLine, 0));
            var pnt = new XYZ();
            bool isXEqual = false;
            bool isYEqual = false;
            bool isZEqual = false;
            // The flags are set through ref by ResetXorYorZ. When more than one flag is set, the
            // later branches below overwrite the direction chosen by earlier ones, so Y takes
            // precedence over X and X over Z.
            ResetXorYorZ(ref isXEqual, ref isYEqual, ref isZEqual);
            XYZ locationLineXYZDirection = null;
            // Example: for lcLine along (1,0,0), crossing with BasisZ gives (0,-1,0), a horizontal
            // direction perpendicular to the line.
            if (isZEqual)
            {
                locationLineXYZDirection = locationNormal.CrossProduct(XYZ.BasisZ);
            }
            if (isXEqual)
            {
                // Crossing with BasisX gives zero when the location direction is itself parallel
                // to X, so BasisZ is tried in that case.
                locationLineXYZDirection = locationNormal.CrossProduct(XYZ.BasisX);
                if (locationLineXYZDirection.IsZeroLength())
                {
                    locationLineXYZDirection = locationNormal.CrossProduct(XYZ.BasisZ);
                }
                if (locationLineXYZDirection.IsZeroLength())
                {
                    locationLineXYZDirection = locationNormal.CrossProduct(XYZ.BasisX);
                }
            }
            if (isYEqual)
            {
                locationLineXYZDirection = locationNormal.CrossProduct(XYZ.BasisY);
                if (locationLineXYZDirection.IsZeroLength())
                {
                    locationLineXYZDirection = locationNormal.CrossProduct(XYZ.BasisZ);
                }
                if (locationLineXYZDirection.IsZeroLength())
                {
                    locationLineXYZDirection = locationNormal.CrossProduct(XYZ.BasisX);
                }
            }
            Line upStartLine = null;
            Line upEndLine = null;
            if (locationLineXYZDirection != null)
            {
                upStartLine = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(lcLine, 0), locationLineXYZDirection);
                upEndLine = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(lcLine, 1), locationLineXYZDirection);
           
                XYZ upStart;
                XYZ upEnd;
                // In section views both guide lines pass through the same point, the projection of
                // _startPoint onto lcLine, so the two projections below coincide.
                if (_uiApp.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.Section)
                {
                    var result = lcLine.Project(_startPoint);
                    upStartLine = LineUtils.NewLineUnbound(result.XYZPoint, locationLineXYZDirection);
                    upEndLine = LineUtils.NewLineUnbound(result.XYZPoint, locationLineXYZDirection);
                }
                upStart = CurveUtils.GetEndPoint(lcLine, 0) + (locationLineXYZDirection * 100.00);
                upEnd = CurveUtils.GetEndPoint(lcLine, 1) + (locationLineXYZDirection * 100.00);
            }
            // The end point comes from whichever guide line lies farther from _startPoint.
            // Example: lcLine from (0,0,0) to (10,0,0), direction (0,-1,0), _startPoint at
            // (3,5,0). The start guide line gives (0,5,0) at distance 3 and the end guide line
            // gives (10,5,0) at distance 7, so _endPoint becomes (10,5,0). If no flag is set, no
            // direction is chosen and _endPoint stays unchanged.
            if (upStartLine != null && upEndLine != null)
            {
                IntersectionResult startResult = upStartLine.Project(_startPoint);
                IntersectionResult endResult = upEndLine.Project(_startPoint);
                if (startResult != null && endResult != null)
                {
                    if (startResult.Distance >= endResult.Distance)
                    {
                        _endPoint = startResult.XYZPoint;
                    }
                    else
                    {
                        _endPoint = endResult.XYZPoint;
                    }
                    // The section correction runs before the grid case, so for a Grid the final Z
                    // is _startPoint.Z whatever FixEndPointInSectionView returned.
                    _endPoint = FixEndPointInSectionView(_startPoint, _endPoint);
                    if (oneOfMultipleWall is Grid)
                    {
                        _endPoint = new XYZ(_endPoint.X, _endPoint.Y, _startPoint.Z);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a bound line from the current _startPoint to _endPoint and tests it against
        /// lcLine with the IsUpright overload that takes two lines. A true result makes
        /// ProjectGoodPoint keep the existing end point.
        /// </summary>
        bool IsEndPointProjectedAsPerpendicularLine(Line lcLine)
        {
            // we check if end point and locaition line is already perpendicular, as this will be wrong dimensioning for given circumstances
            Line line = LineUtils.NewLineBound(_startPoint, _endPoint);
            if (IsUpright(line, lcLine))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        bool IsStartAndEndPointInDiferentLevels(Level level)
        {
            Level viewLevel = _uiApp.ActiveUIDocument.Document.ActiveView.GenLevel;
            if (_uiApp.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.Section)
            {
                if (_startPoint.Z < level.ProjectElevation)
                {
                    if (viewLevel != null && viewLevel.ProjectElevation < _endPoint.Z)
                    {
                        return true;
                    }
                }
            }
            else
            {
                return true;
            }
            return true;
        }

        /// <summary>
        /// Returns the nearest point on locLine to the form's _startPoint, as given by
        /// Line.Project.
        /// </summary>
        XYZ FindApropriateHeight(Line locLine, Line myLine)
        {
            IntersectionResult result = locLine.Project(_startPoint);
            XYZ orthoPoint = result.XYZPoint;
            return orthoPoint;
        }

        /// <summary>
        /// The parameters shadow the fields of the same names, so only the passed values are used.
        /// The only change ever made is replacing the end Z with the start Z. This happens when no
        /// flag is set, with the Y flag when the X coordinates differ, or with the X flag when the
        /// Y coordinates differ; the last two cases apply only with checkBoxKilnoti unchecked.
        /// Every other combination, including the Z flag, returns the end point's coordinates
        /// unchanged.
        /// </summary>
        XYZ FixEndPointInSectionView(XYZ _startPoint, XYZ _endPoint)
        {
            bool isXEqual = false;
            bool isYEqual = false;
            bool isZEqual = false;
            ResetXorYorZ(ref isXEqual, ref isYEqual, ref isZEqual);
            if (isZEqual)
            {
                return _endPoint;
            }
            if (isYEqual)
            {
                if (!IsXEqual(_startPoint, _endPoint))
                {
                    if (!checkBoxKilnoti.Checked)
                    {
                        XYZ point = new XYZ(_endPoint.X, _endPoint.Y, _startPoint.Z);
                        return point;
                    }
                }
                else
                {
                    XYZ point = new XYZ(_endPoint.X, _endPoint.Y, _endPoint.Z);
                    return point;
                }
            }
            if (isXEqual)
            {
                if (IsYEqual(_startPoint, _endPoint))
                {
                    if (!checkBoxKilnoti.Checked)
                    {
                        XYZ point = new XYZ(_endPoint.X, _endPoint.Y, _endPoint.Z);
                        return point;
                    }
                }
                else
                {
                    if (!checkBoxKilnoti.Checked)
                    {
                        XYZ point = new XYZ(_endPoint.X, _endPoint.Y, _startPoint.Z);
                        return point;
                    }
                }
            }
            if (!isXEqual && !isYEqual && !isZEqual)
            {
                XYZ point = new XYZ(_endPoint.X, _endPoint.Y, _startPoint.Z);
                return point;
            }
            return _endPoint;
        }

        /// <summary>
        /// Places each point in a band between consecutive levels sorted by ProjectElevation, and
        /// returns true when both bands are the same, false otherwise. A Z within 0.0001 of a level
        /// i other than the highest is placed in band i - 1, so the lowest level gives -1. A Z that
        /// matches no band keeps the default 0. Example with levels at 0, 3 and 6: Z = 4 falls in
        /// band 1 and Z = 3 in band 0, so the result is false.
        /// </summary>
        public bool IsPointsInDiferentLevels(XYZ p1, XYZ p2)
        {
            Level currentLevel = LevelUtils.Level(_uiApp.ActiveUIDocument.Document.ActiveView);
            FilteredElementCollector fec = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            IList<Element> elements = fec.OfCategory(BuiltInCategory.OST_Levels).ToElements();
            List<Level> levels = new List<Level>();
            // we gather all levels of the model
            foreach (Element element in elements)
            {
                Level level = element as Level;
                if (level != null)
                {
                    try
                    {
                        levels.Add(level);
                    }
                    catch (Exception) { }
                }
            }
            Level[] levelsArray = levels.OrderBy(level => level.ProjectElevation).ToArray();
            int startIndex = 0;
            int endIndex = 0;
            for (int i = 0; i < levelsArray.Length; i++)
            {
                // The last level has no level above it, so it is skipped as a band start and its
                // elevation is never tested for a match.
                if (i != levelsArray.Length - 1)
                {
                    if (levelsArray[i].ProjectElevation < p1.Z && levelsArray[i + 1].ProjectElevation > p1.Z)
                    {
                        startIndex = i;
                    }
                    if (levelsArray[i].ProjectElevation < p2.Z && levelsArray[i + 1].ProjectElevation > p2.Z)
                    {
                        endIndex = i;
                    }
                    if (Math.Abs(levelsArray[i].ProjectElevation - p1.Z) < 0.0001)
                    {
                        startIndex = i - 1;
                    }
                    if (Math.Abs(levelsArray[i].ProjectElevation - p2.Z) < 0.0001)
                    {
                        endIndex = i - 1;
                    }
                }
            }
            if (startIndex == endIndex)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
