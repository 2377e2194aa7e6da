/*
 * Finds the dimension references that close a chain of wall dimension points at its two outer
 * ends. GetFirstAndLastWallEnds takes the outermost points of the sorted list. For each one it
 * decides whether the first or the last wall has the nearer endpoint, and passes that wall and
 * endpoint to GetWallEndsOrJoinedWallRef. That method moves a line along the wall to one level
 * height, stretches it 100 units past each end, and intersects it with the wall to find the wall's
 * two outer faces. At the chosen end it uses the faces of a wall joined there if one qualifies,
 * and otherwise keeps the wall's own face nearest that end. Each element it produces is appended
 * both to its returned list and to the shared sortedOneList, which callers pass by ref.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Geometry.DataClasses;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : Form
    {
        /// <summary>
        /// Returns an empty list unless sortedOneList holds at least two elements. Otherwise it
        /// returns exactly two lists, one for the start of the chain and one for its end, and
        /// either may be empty. sortedOneList is passed on by ref and grows as
        /// GetWallEndsOrJoinedWallRef appends to it.
        /// </summary>
        private List<List<DimensionedElement>> GetFirstAndLastWallEnds(Wall first, Wall last, ref List<DimensionedElement> sortedOneList)
        {
            List<List<DimensionedElement>> result = new List<List<DimensionedElement>>();

            if (sortedOneList.Count > 1)
            {
                // The location lines of both walls supply four candidate endpoints, and the
                // chain's two outer points are matched against them.
                Line? locLineFirst = GetLocationLineFromWall(first); ;
                XYZ firstWallPoint0 = CurveUtils.GetEndPoint(locLineFirst, 0);
                XYZ firstWallPoint1 = CurveUtils.GetEndPoint(locLineFirst, 1);

                Line? locLineLast = GetLocationLineFromWall(last);
                XYZ lastWallPoint0 = CurveUtils.GetEndPoint(locLineLast, 0);
                XYZ lastWallPoint1 = CurveUtils.GetEndPoint(locLineLast, 1);

                // The outermost points are read before any call below appends to sortedOneList, so
                // those additions cannot shift them.
                XYZ? intersect = sortedOneList.First().PointAndReference.First().Point;

                XYZ? intersect2 = sortedOneList.Last().PointAndReference.Last().Point;

                // Each two-entry dictionary is keyed by distance and then sorted, so its first
                // entry is the nearer endpoint. If both endpoints lie at exactly the same
                // distance, the keys are equal and Dictionary.Add throws on the duplicate key.
                Dictionary<double, XYZ> disct = new Dictionary<double, XYZ>();
                disct.Add(intersect.DistanceTo(firstWallPoint0), firstWallPoint0);
                disct.Add(intersect.DistanceTo(firstWallPoint1), firstWallPoint1);
                disct = disct.OrderBy(x => x.Key).ToDictionary(y => y.Key, y => y.Value);

                // Example: intersect at (1,0,0) and a first wall from (0,0,0) to (10,0,0) give
                // distances 1 and 9, so the entry (1, (0,0,0)) is taken.
                KeyValuePair<double, XYZ> minDistanceToFirst1 = disct.First();
                disct.Clear();

                disct.Add(intersect.DistanceTo(lastWallPoint0), lastWallPoint0);
                disct.Add(intersect.DistanceTo(lastWallPoint1), lastWallPoint1);
                disct = disct.OrderBy(x => x.Key).ToDictionary(y => y.Key, y => y.Value);
                KeyValuePair<double, XYZ> minDistanceToSecond1 = disct.First();
                disct.Clear();

                disct.Add(intersect2.DistanceTo(firstWallPoint0), firstWallPoint0);
                disct.Add(intersect2.DistanceTo(firstWallPoint1), firstWallPoint1);
                disct = disct.OrderBy(x => x.Key).ToDictionary(y => y.Key, y => y.Value);

                KeyValuePair<double, XYZ> minDistanceToFirst2 = disct.First();
                disct.Clear();

                disct.Add(intersect2.DistanceTo(lastWallPoint0), lastWallPoint0);
                disct.Add(intersect2.DistanceTo(lastWallPoint1), lastWallPoint1);
                disct = disct.OrderBy(x => x.Key).ToDictionary(y => y.Key, y => y.Value);
                KeyValuePair<double, XYZ> minDistanceToSecond2 = disct.First();

                // Whichever wall has an endpoint closer to the chain's first point supplies that
                // end. When the distances are equal, the last wall is chosen.
                if (minDistanceToFirst1.Key < minDistanceToSecond1.Key)
                {
                    result.Add(GetWallEndsOrJoinedWallRef(first, minDistanceToFirst1.Value, ref sortedOneList));
                }
                else
                {
                    result.Add(GetWallEndsOrJoinedWallRef(last, minDistanceToSecond1.Value, ref sortedOneList));
                }

                // The same choice is made for the chain's last point. Both calls may pick the same
                // wall, each time at its end nearer to that point.
                if (minDistanceToFirst2.Key < minDistanceToSecond2.Key)
                {
                    result.Add(GetWallEndsOrJoinedWallRef(first, minDistanceToFirst2.Value, ref sortedOneList));
                }
                else
                {
                    result.Add(GetWallEndsOrJoinedWallRef(last, minDistanceToSecond2.Value, ref sortedOneList));
                }
            }

            return result;
        }
        /// <summary>
        /// Builds dimension references for one end of the wall passed as first. It reads the wall's
        /// location curve as a straight line. Returns an empty list when the extended line misses
        /// the wall, or when neededEndpoint matches neither wall end at the working height.
        /// </summary>
        private List<FormCategoryShowDataForm.DimensionedElement> GetWallEndsOrJoinedWallRef(Wall first, XYZ neededEndpoint, ref List<FormCategoryShowDataForm.DimensionedElement> sortedOneList)
        {
            Line? locCurveFirst = GetLocationLineFromWall(first); ;
            XYZ firstWallPoint0 = locCurveFirst.GetEndPoint(0);
            XYZ firstWallPoint1 = locCurveFirst.GetEndPoint(1);
            // mostSmallWall and biggestWall both refer to first, so every geometric lookup below
            // works on the same wall.
            Wall? mostSmallWall = first;
            Wall? biggestWall = first;

            List<DimensionedElement> elements = new List<DimensionedElement>();
            List<Face> faces = new List<Face>();

            // The active view's level sets the working height: the value from
            // CollectLevelParamsFromXML plus that level's project elevation.
            Level level = _uiApp.ActiveUIDocument.Document.ActiveView.GenLevel;
            List<Wall> outGoingWalls = new List<Wall>();
            double settingLevelHeight = CollectLevelParamsFromXML(level);
            if (level != null)
                settingLevelHeight += level.ProjectElevation;
            ViewType viewType = _uiApp.ActiveUIDocument.Document.ActiveView.ViewType;

            ElementInfoCS curInfo = new ElementInfoCS(mostSmallWall);
            // A view without a generating level falls back to the wall's own level. If that is
            // also null, the height is the CollectLevelParamsFromXML value with no elevation
            // added.
            if (level == null)
            {
                level = biggestWall.GetLevel(false);
                settingLevelHeight = CollectLevelParamsFromXML(level);

                if (level != null)
                    settingLevelHeight += level.ProjectElevation;
            }

            // The endpoints keep their X and Y but take the working height, so the cast line lies
            // in one horizontal plane.
            firstWallPoint0 = new XYZ(firstWallPoint0.X, firstWallPoint0.Y, settingLevelHeight);
            firstWallPoint1 = new XYZ(firstWallPoint1.X, firstWallPoint1.Y, settingLevelHeight);

            XYZ p11 = firstWallPoint1 + (firstWallPoint1 - firstWallPoint0).Normalize() * 100;
            XYZ p12 = firstWallPoint0 + (firstWallPoint0 - firstWallPoint1).Normalize() * 100;

            locCurveFirst = LineUtils.NewLineBound(p12, p11);

            // faces is filled alongside points, and faces[q] is read below as the face hit at
            // points[q], so both lists must line up.
            List<XYZ> points = IntersectionUtils.FindIntersectionsMethod(locCurveFirst, curInfo.Element, ref faces, _uiApp);

            DimensionedElement? pref0 = null;

            if (points.Count != 0)
            {
                // Each hit point is paired with the reference of its face, giving one element that
                // holds all hits on this wall.
                pref0 = new DimensionedElement(curInfo.Element.Id, curInfo.Element.Category.Id);

                for (int q = 0; q < points.Count; q++)
                {
                    pref0.AddPointAndReference(points[q], faces[q].Reference);
                }

                // Only the first and last hits, in the returned order, are kept, which reduces the
                // wall to its two outermost faces along its own line.
                DimensionedElement pref = new DimensionedElement(curInfo.Element.Id, curInfo.Element.Category.Id);

                pref.AddPointAndReference(pref0.PointAndReference.First().Point, pref0.PointAndReference.First().ReferenceAPI);
                pref.AddPointAndReference(pref0.PointAndReference.Last().Point, pref0.PointAndReference.Last().ReferenceAPI);

                pref0 = pref;
            }
            // A wall the line never hits adds nothing, and sortedOneList is left unchanged.
            if (pref0 == null)
                return elements;
            //check for additional walls on the distance to first point and last point

            Autodesk.Revit.DB.LocationCurve? locCurve = biggestWall.Location as Autodesk.Revit.DB.LocationCurve;
            // Read from the same wall as locCurveFirst, these are the original endpoints without
            // the 100-unit extension.
            Autodesk.Revit.DB.Line? locCurveObj = locCurve!.Curve as Autodesk.Revit.DB.Line;
            XYZ p0 = locCurveObj.GetEndPoint(0);
            XYZ p1 = locCurveObj.GetEndPoint(1);

            p0 = new XYZ(p0.X, p0.Y, settingLevelHeight);
            p1 = new XYZ(p1.X, p1.Y, settingLevelHeight);

            // neededEndpoint is moved to the same height so that IsAlmostEqualTo compares only
            // plan position. An endpoint matching neither end skips both branches, and the empty
            // list is returned.
            neededEndpoint = new XYZ(neededEndpoint.X, neededEndpoint.Y, settingLevelHeight);
            if (neededEndpoint.IsAlmostEqualTo(p0))
            {
                // The walls joined at end 0, minus those RemoveMasterWallsJoinedWalls takes out,
                // are the candidates whose faces could close the chain at this end.
                outGoingWalls = GetJoinedAt0EndWalls(first);
                //exclude walls which is already at current connections
                RemoveMasterWallsJoinedWalls(first, ref outGoingWalls);
                if (outGoingWalls.Count > 0)
                {
                    // The chosen connecting wall may be null. In that case points1 stays empty and
                    // the own-face fallback below runs.
                    Wall? connWall1 = ConnectingByEndsList0Wall(biggestWall, outGoingWalls);

                    List<Face> faces1 = new List<Face>();
                    List<XYZ> points1 = new List<XYZ>();

                    ElementInfoCS curve1 = new ElementInfoCS(connWall1);
                    if (connWall1 != null)
                        points1 = IntersectionUtils.FindIntersectionsMethod(locCurveFirst, curve1.Element, ref faces1, _uiApp);

                    // When the joined wall has at least two hits, its first two are added as
                    // separate single-point elements. Each is skipped if it coincides with one of
                    // the wall's own outer face points, so a shared face is not added twice.
                    if (points1.Count > 1)
                    {
                        if (!pref0.PointAndReference.First().Point.IsAlmostEqualTo(points1[0]) &&
                            !pref0.PointAndReference.Last().Point.IsAlmostEqualTo(points1[0]))
                        {
                            DimensionedElement pref1 = new DimensionedElement(connWall1.Id, connWall1.Category.Id);

                            pref1.AddPointAndReference(points1[0], faces1[0].Reference);
                            elements.Add(pref1);
                            // Appending through the ref parameter lets the caller see the joined
                            // wall's references as part of the chain.
                            sortedOneList.Add(pref1);
                        }

                        if (!pref0.PointAndReference.First().Point.IsAlmostEqualTo(points1[1]) &&
                            !pref0.PointAndReference.Last().Point.IsAlmostEqualTo(points1[1]))
                        {
                            DimensionedElement pref2 = new DimensionedElement(connWall1.Id, connWall1.Category.Id);

                            pref2.AddPointAndReference(points1[1], faces1[1].Reference);
                            elements.Add(pref2);
                            sortedOneList.Add(pref2);
                        }
                    }
                    else
                    {
                        // Fallback: keep only the wall's own outer face point that is nearer to
                        // end 0. When the two distances are equal, the last point is used.
                        double distanceToList = p0.DistanceTo(pref0.PointAndReference.First().Point);
                        double distanceToList2 = p0.DistanceTo(pref0.PointAndReference.Last().Point);

                        if (distanceToList < distanceToList2)
                        {
                            DimensionedElement pref1 = new DimensionedElement(curInfo.Element.Id, curInfo.Element.Category.Id);

                            pref1.AddPointAndReference(pref0.PointAndReference.First().Point, pref0.PointAndReference.First().ReferenceAPI);
                            elements.Add(pref1);
                            sortedOneList.Add(pref1);
                        }
                        else
                        {
                            DimensionedElement pref2 = new DimensionedElement(curInfo.Element.Id, curInfo.Element.Category.Id);

                            pref2.AddPointAndReference(pref0.PointAndReference.Last().Point, pref0.PointAndReference.Last().ReferenceAPI);
                            elements.Add(pref2);
                            sortedOneList.Add(pref2);
                        }
                    }
                }
                else
                {
                    // With no joined walls left after filtering, the same face point nearer to end
                    // 0 is kept.
                    double distanceToList = p0.DistanceTo(pref0.PointAndReference.First().Point);
                    double distanceToList2 = p0.DistanceTo(pref0.PointAndReference.Last().Point);

                    if (distanceToList < distanceToList2)
                    {
                        DimensionedElement pref1 = new DimensionedElement(curInfo.Element.Id, curInfo.Element.Category.Id);

                        pref1.AddPointAndReference(pref0.PointAndReference.First().Point, pref0.PointAndReference.First().ReferenceAPI);
                        elements.Add(pref1);
                        sortedOneList.Add(pref1);
                    }
                    else
                    {
                        DimensionedElement pref2 = new DimensionedElement(curInfo.Element.Id, curInfo.Element.Category.Id);

                        pref2.AddPointAndReference(pref0.PointAndReference.Last().Point, pref0.PointAndReference.Last().ReferenceAPI);
                        elements.Add(pref2);
                        sortedOneList.Add(pref2);
                    }
                }
            }
            else if (neededEndpoint.IsAlmostEqualTo(p1))
            {
                // Mirrors the end-0 branch for end 1, using the walls joined at that end.
                outGoingWalls = GetJoinedAt1EndWalls(first);
                //exclude walls which is already at current connections
                RemoveMasterWallsJoinedWalls(first, ref outGoingWalls);
                if (outGoingWalls.Count > 0)
                {
                    Wall connWall1 = ConnectingByEndsList1Wall(biggestWall, outGoingWalls);
                    List<Face> faces1 = new List<Face>();
                    List<XYZ> points1 = new List<XYZ>();

                    ElementInfoCS curve1 = new ElementInfoCS(connWall1);
                    if (connWall1 != null)
                        points1 = IntersectionUtils.FindIntersectionsMethod(locCurveFirst, curve1.Element, ref faces1, _uiApp);

                    if (points1.Count > 1)
                    {
                        if (!pref0.PointAndReference.First().Point.IsAlmostEqualTo(points1[0]) &&
                            !pref0.PointAndReference.Last().Point.IsAlmostEqualTo(points1[0]))
                        {
                            DimensionedElement pref1 = new DimensionedElement(connWall1.Id, connWall1.Category.Id);

                            pref1.AddPointAndReference(points1[0], faces1[0].Reference);
                            elements.Add(pref1);
                            sortedOneList.Add(pref1);
                        }

                        if (!pref0.PointAndReference.First().Point.IsAlmostEqualTo(points1[1]) &&
                            !pref0.PointAndReference.Last().Point.IsAlmostEqualTo(points1[1]))
                        {
                            DimensionedElement pref2 = new DimensionedElement(connWall1.Id, connWall1.Category.Id);

                            pref2.AddPointAndReference(points1[1], faces1[1].Reference);
                            elements.Add(pref2);
                            sortedOneList.Add(pref2);
                        }
                    }
                    else
                    {
                        // Distances are still measured from p0, but the choice is reversed: the
                        // point nearer p0 is skipped and the other one, toward end 1, is kept.
                        double distanceToList = p0.DistanceTo(pref0.PointAndReference.First().Point);
                        double distanceToList2 = p0.DistanceTo(pref0.PointAndReference.Last().Point );

                        if (distanceToList < distanceToList2)
                        {
                            DimensionedElement pref1 = new DimensionedElement(curInfo.Element.Id, curInfo.Element.Category.Id);

                            pref1.AddPointAndReference(pref0.PointAndReference.Last().Point, pref0.PointAndReference.Last().ReferenceAPI);
                            elements.Add(pref1);
                            sortedOneList.Add(pref1);
                        }
                        else
                        {
                            DimensionedElement pref2 = new DimensionedElement(curInfo.Element.Id, curInfo.Element.Category.Id);

                            pref2.AddPointAndReference(pref0.PointAndReference.First().Point, pref0.PointAndReference.First().ReferenceAPI);
                            elements.Add(pref2);
                            sortedOneList.Add(pref2);
                        }
                    }
                }
                else
                {
                    // With no joined walls at end 1, the same reversed choice keeps the face point
                    // farther from p0.
                    double distanceToList = p0.DistanceTo(pref0.PointAndReference.First().Point);
                    double distanceToList2 = p0.DistanceTo(pref0.PointAndReference.Last().Point);

                    if (distanceToList < distanceToList2)
                    {
                        DimensionedElement pref1 = new DimensionedElement(curInfo.Element.Id, curInfo.Element.Category.Id);

                        pref1.AddPointAndReference(pref0.PointAndReference.Last().Point, pref0.PointAndReference.Last().ReferenceAPI);
                        elements.Add(pref1);
                        sortedOneList.Add(pref1);
                    }
                    else
                    {
                        DimensionedElement pref2 = new DimensionedElement(curInfo.Element.Id, curInfo.Element.Category.Id);

                        pref2.AddPointAndReference(pref0.PointAndReference.First().Point, pref0.PointAndReference.First().ReferenceAPI);
                        elements.Add(pref2);
                        sortedOneList.Add(pref2);
                    }
                }
            }

            // Holds zero, one or two elements, and each was also appended to sortedOneList.
            return elements;
        }
    }


}
