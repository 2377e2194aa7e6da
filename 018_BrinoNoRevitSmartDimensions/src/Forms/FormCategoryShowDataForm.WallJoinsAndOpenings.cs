/*
 * Helpers for the smart-dimension form that walk wall join chains, find the side a picked
 * dimension point lies on, gather vertical edge and hosted family center-line references, test
 * whether joined walls sit on one side of a master wall, and work out a level's top-elevation
 * offset. Several methods read shared form state: _uiApp for the active document and geometry
 * options, and _startPoint, _endPoint and sortByX for ordering candidate lines. Intersection
 * helpers fill a face list passed by ref, and callers read faces back from that list.
 */
using BrinoNo.Common;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Geometry.Comparers;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Searches outward from the wall's joins at the given end for another master wall,
        /// returning true only when one is reached after two or three intermediate walls. A master
        /// joined directly at that end, or behind one intermediate wall, does not by itself make
        /// the result true. For example, A joins B at the end, B joins C and C joins master M, so M
        /// is found at the third level and the method returns true.
        /// </summary>
        private bool IsTwoOtherWallConnectionBetweenMasters(
            Wall theOneWall, List<Wall> masterWalls, int endPoint)
        {
            // With zero or one master there can be no other master once the wall itself is
            // removed.
            if (masterWalls.Count <= 1) return false;

            // Works on a copy so the caller's master list is not changed by the removal.
            var masterWallsTmp = masterWalls.ToList();
            masterWallsTmp.RemoveAll(x => x.Id == theOneWall.Id);

            var joinedWalls = theOneWall.GetJoinedWallsAtEnd(endPoint);
            // Removing the wall from its own join list keeps it from being counted as its own
            // neighbour.
            joinedWalls.RemoveAll(x => x.Id == theOneWall.Id);

            var isMastersConnectedToTheOne = joinedWalls.Any(j =>
                                masterWallsTmp.Any(x => x.Id == j.Id));

            if (!isMastersConnectedToTheOne)
            {
                foreach (var joinedWall in joinedWalls)
                {
                    var list = joinedWall.GetJoinedWallsToEnds().ToList();
                    // Each deeper list drops the walls already on the current path so the search
                    // does not step back along it; walls from sibling branches are not excluded,
                    // so one wall can be visited on several paths.
                    list.RemoveAll(x => x.Id == theOneWall.Id ||
                                        x.Id == joinedWall.Id);

                    var isMastersConnectedToTheOneSec = list.Any(j =>
                    masterWallsTmp.Any(x => x.Id == j.Id));

                    // A master found at this second level skips this branch but keeps scanning the
                    // other first-level joins.
                    if (!isMastersConnectedToTheOneSec)
                    {
                        foreach (var joinedWallSec in list)
                        {
                            var listTri = joinedWallSec.GetJoinedWallsToEnds().ToList();
                            listTri.RemoveAll(x => x.Id == theOneWall.Id ||
                                                   x.Id == joinedWall.Id||
                                                   x.Id == joinedWallSec.Id);

                            var isMastersConnectedToTheOneTri = listTri.Any(j =>
                            masterWallsTmp.Any(x => x.Id == j.Id));

                            if (isMastersConnectedToTheOneTri)
                            {
                                return true;
                            }

                            // The fourth level is checked for every third-level wall; there is no
                            // fifth level, so longer chains return false.
                            foreach (var joinedWallTri in listTri)
                            {
                                var listQuart = joinedWallTri.GetJoinedWallsToEnds().ToList();
                                listQuart.RemoveAll(x => x.Id == theOneWall.Id ||
                                                         x.Id == joinedWall.Id ||
                                                         x.Id == joinedWallSec.Id ||
                                                         x.Id == joinedWallTri.Id);

                                var isMastersConnectedToTheOneQuart = listQuart.Any(j =>
                                masterWallsTmp.Any(x => x.Id == j.Id));

                                if (isMastersConnectedToTheOneQuart)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds an unbound line through the picked point along the dimension line's direction and
        /// projects the wall's middle point onto it. The wall orientation and the vector from the
        /// middle point to that projection are then passed to VectorUtils.PickVector. Any
        /// exception, such as a failed projection, falls back to the wall's own orientation.
        /// </summary>
        private XYZ PickSide(Wall wall, XYZ pickedDimensionPoint, Line myLine)
        {
            try
            {
                var newLine = LineUtils.NewLineUnbound(pickedDimensionPoint, myLine.Direction);
                var WallLocation = wall.GelLocationMiddlePoint();
                var projectionPointWallAndNewLine = ProjectionUtils.GetPointProjected(newLine, WallLocation);
                return VectorUtils.PickVector(wall.Orientation, WallLocation.GetVector(projectionPointWallAndNewLine));
            }
            catch
            {
                return wall.Orientation;
            }
        }
        /// <summary>
        /// Intersects the dimension line with the connected wall, or with the original wall when
        /// that gives no hits. It needs at least two intersections and uses the second one as the
        /// dimension point. The reference comes from the last face collected in connectedFaces: its
        /// edges parallel to Z, in either direction, are sorted by the wall orientation and Z, and
        /// the last edge is taken. A new DimensionedElement for the connected wall is appended to
        /// dimensionElements; with fewer than two hits, or no vertical edge, nothing is added.
        /// </summary>
        private void GetVerticalEdgeReferenceInNonPerpWallJoin(Wall theOneWall,
                                       List<DimensionedElement> dimensionElements,
                                       Line myLine,
                                       Wall connectedWall,
                                       List<Face> connectedFaces)
        {
            var intersections = myLine.FindIntersectionsMethod(connectedWall, ref connectedFaces, _uiApp);

            if (!intersections.Any())
            {
                intersections = myLine.FindIntersectionsMethod(theOneWall, ref connectedFaces, _uiApp);
            }

            if (intersections.Count > 1)
            {
                var face = connectedFaces.Last();
                var list = face.GetEdges().Select(edge => new EdgeAndTransfom(edge, Transform.Identity)).Where(x => VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVectorOfCurve(x.GetCurveInModelCoordinates()), XYZ.BasisZ)).ToList();
                list.Sort(new EdgeAndTransfomByTripleDirectionComparer(theOneWall.Orientation,XYZ.BasisZ, XYZ.BasisZ));
                var e = list.LastOrDefault();
                if (e != null)
                {
                    DimensionedElement dimEel = new DimensionedElement(connectedWall.Id, connectedWall.Category.Id);
                    dimEel.AddPointAndReference(intersections[1], e.Edge.Reference);
                    dimensionElements.Add(dimEel);
                }
            }
        }

        /// <summary>
        /// Counts how many joined walls the offset line from CreateShiftedToSideLine hits. If all
        /// are hit, side becomes true; if none are hit, side becomes false; both cases return true.
        /// A mix returns false and leaves side unchanged. An empty list counts as all hit, giving
        /// side true. The master's location curve must be a Line, because the cast throws for any
        /// other curve.
        /// </summary>
        private bool IsJoinedWallsOnOneSideOfMasterWall(Wall masterWall, List<Wall> joinedWalls, ref bool side)
        {
            var wallLocation = (((Element)masterWall).Location) as LocationCurve;
            var wallCenterLine = ((Line)(wallLocation.Curve));

            var offsetLine = CreateShiftedToSideLine(
                            wallCenterLine.GetEndPoint(0), wallCenterLine.GetEndPoint(1));

            var connectedFaces = new List<Face>();
            IList<XYZ> intersections = new List<XYZ>();
           
            int joindWallOnOneSide = 0;
            // connectedFaces is shared across every joined wall and is not read after the loop;
            // only the hit count matters.
            foreach (var joinedWall in joinedWalls)
            {
                intersections = offsetLine.FindIntersectionsMethod(joinedWall, ref connectedFaces, _uiApp);
                if (intersections.Count > 0)
                {
                    joindWallOnOneSide++;
                    intersections.Clear();
                }
            }

            if (joindWallOnOneSide == joinedWalls.Count)
            {
                side = true;
                return true;
            }
            else
            {
                if (joindWallOnOneSide == 0)
                {
                    side = false;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Mirrors IsJoinedWallsOnOneSideOfMasterWall but offsets with
        /// CreateShiftedToSideLineMinus, with the same return and side rules. The master's curve
        /// must again be a Line.
        /// </summary>
        private bool IsJoinedWallsOnOneSideOfMasterWallOtherSide(Wall masterWall, List<Wall> joinedWalls, ref bool side)
        {
            var wallLocation = (((Element)masterWall).Location) as LocationCurve;
            var wallCenterLine = ((Line)(wallLocation.Curve));

            var offsetLine = CreateShiftedToSideLineMinus(
                            wallCenterLine.GetEndPoint(0), wallCenterLine.GetEndPoint(1));

            var connectedFaces = new List<Face>();
            IList<XYZ> intersections = new List<XYZ>();

            int joindWallOnOneSide = 0;
            foreach (var joinedWall in joinedWalls)
            {
                intersections = offsetLine.FindIntersectionsMethod(joinedWall, ref connectedFaces, _uiApp);
                if (intersections.Count > 0)
                {
                    joindWallOnOneSide++;
                    intersections.Clear();
                }
            }

            if (joindWallOnOneSide == joinedWalls.Count)
            {
                side = true;
                return true;
            }
            else
            {
                if (joindWallOnOneSide == 0)
                {
                    side = false;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the level type's top-elevation parameter in internal units. When that value is
        /// within 0.0001 of zero, or the hidden flag is 1, it uses half the elevation gap to the
        /// next level instead, so a level at 0 with the next at 10 yields 5. With no next level it
        /// returns the constant below. A null level or level type yields 0.
        /// </summary>
        private double CollectLevelParams(Level level)
        {
            if (level == null) return 0;
            var levelType = level.GetLevelType();
            if (levelType == null) return 0;
            var topElevationParam = levelType.GetParameter(BuiltInParameter.LEVEL_TOP_ELEVATION);
            var topElevationHiddenParamBool = levelType.GetParameter(BuiltInParameter.LEVEL_TOP_ELEVATION_IS_HIDDEN);
            int hidden = topElevationHiddenParamBool.AsInteger();
            double topElevationValue = topElevationParam.AsDouble();
            if (Math.Abs(topElevationValue) < 0.0001 || hidden == 1)
            {
                var nextLevel = getNextLevelFromLevel(_uiApp, level);
                if (nextLevel != null)
                {
                    var floorThickness = Math.Abs(nextLevel.ProjectElevation - level.ProjectElevation);
                    var half = floorThickness / 2;
                    return half;
                }
                else
                {
                    // Fallback used only when no level above exists.
                    return 4.92;
                }
            }
            else
            {
                return topElevationValue;
            }
        }

        /// <summary>
        /// Deserializes the stored data set from the file named by
        /// PreselectedWallDimensioningXML.xmlFileName and parses the DisplayExpression of the
        /// default-named table as a double. It returns 0 when nothing deserializes, when there are
        /// no tables, or when parsing fails. double.Parse follows the current culture, so whether a
        /// decimal point or a comma is accepted depends on the machine's locale.
        /// </summary>
        private double CollectLevelParamsFromXML(Level level)
        {
            var ds = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            if (ds != null)
            {
                if (ds.Ds.Tables.Count > 0)
                {
                    var resultTableNumber = ds.Ds.Tables.IndexOf(ds.DefaultTableName);

                    var r = ds.Ds.Tables[ds.DefaultTableName].DisplayExpression; ;
                    try
                    {
                        var diT = double.Parse(r);
                        return diT;
                    }
                    catch (Exception)
                    {
                        return 0;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the first View3D that is not a template. First throws InvalidOperationException
        /// when the document has no such view, so callers need at least one.
        /// </summary>
        public View3D Get3DView()
        {
            FilteredElementCollector collector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            Func<View3D, Boolean> isNotTemplate = v3 => !v3.IsTemplate;
            collector.OfClass(typeof(View3D));
            View3D v3d = collector.Cast<View3D>().First<View3D>(isNotTemplate);
            return v3d;
        }
        private void getAllOpenings()
        {
            Document document = this._uiApp.ActiveUIDocument.Document;
            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(document);
            filteredElementCollector.OfCategory(BuiltInCategory.OST_CLines);
            IList<Element> elements = filteredElementCollector.ToElements();
            FilteredElementCollector collector2 = new FilteredElementCollector(this._uiApp.ActiveUIDocument.Document);
            Type typeFromHandle = typeof(Opening);
            collector2 = collector2.OfClass(typeFromHandle);
            FilteredElementIterator iterator2 = collector2.GetElementIterator();
            iterator2.Reset();
            while (iterator2.MoveNext())
            {
                object current = iterator2.Current;
                bool isOpening = current is Opening;
                if (isOpening)
                {
                }
            }
        }

        /// <summary>
        /// Runs the center-line search for each reference that resolves to a FamilyInstance,
        /// sharing one result variable. A later instance with a candidate overwrites an earlier
        /// one, and instances with none leave it as it was, so the last instance that yields a
        /// candidate wins. Returns null when no instance gives a candidate.
        /// </summary>
        private Reference ExtractCenterLineFromFamilyInstance(ReferenceArray familyInstanceReferences, Line wallCenterLine, double wallThickness)
        {
            Reference referance = null;
            foreach (Reference r in familyInstanceReferences)
            {
                if (GetElementFromReference(r, _uiApp) is FamilyInstance fi)
                {
                    XYZ middlePoint = null;
                    getWallsHostedElementCenterLine(fi, ref referance, ref middlePoint, wallCenterLine, wallThickness);
                }
            }
            return referance;
        }

        /// <summary>
        /// Collects candidate center lines from a hosted family instance and stores the chosen
        /// reference in refe. When nothing qualifies, refe keeps whatever value it already had.
        /// </summary>
        private void getWallsHostedElementCenterLine(
            FamilyInstance fi, ref Reference refe, ref XYZ p,
            Line wallCenterLine, double wallThickness)
        {
            var possibleCenterLines = new List<Line>();

            Autodesk.Revit.DB.Options option = this._uiApp.Application.Create.NewGeometryOptions();
            // Non-visible objects are included so hidden lines inside the family are found, and
            // ComputeReferences is needed for a geometry line's Reference to be non-null.
            option.IncludeNonVisibleObjects = true;
            option.ComputeReferences = true;
            option.DetailLevel = Autodesk.Revit.DB.ViewDetailLevel.Fine;
            GeometryElement gElem = fi.get_Geometry(option);
            Reference r2 = null;

            foreach (GeometryObject gObj in gElem)
            {
                GeometryInstance gInst = gObj as GeometryInstance;

                if (gInst != null)
                {
                    // Only lines nested directly in a GeometryInstance are considered, read in
                    // model coordinates; lines and solids at the top level are not used.
                    GeometryElement gElemInst = gInst.GetInstanceGeometry();
                    foreach (GeometryObject gObjInst in gElemInst)
                    {
                        var agLine = gObjInst as Line;
                        if (agLine != null)
                        {
                            if (IsUpright(agLine, wallCenterLine))
                            {
                                // A candidate must be upright relative to the wall's center line,
                                // at least as long as the wall is thick, and carry a reference.
                                if (agLine.ApproximateLength >= wallThickness)
                                {
                                    if (agLine.Reference != null)
                                    {
                                        r2 = agLine.Reference;
                                        refe = agLine.Reference;
                                        possibleCenterLines.Add(agLine);
                                    }
                                }
                            }
                        }
                    }
                }

                Autodesk.Revit.DB.Solid g = gObj as Autodesk.Revit.DB.Solid;
                if (g != null)
                {
                }
            }
            if (possibleCenterLines.Count != 0)
            {
                refe = GetOneLineFormPossibleCenterLines(possibleCenterLines);
            }
        }

        /// <summary>
        /// Picks one reference from several candidate lines by ordering them along the wall and
        /// taking a middle one. A single candidate is returned as is, and an empty list yields
        /// null.
        /// </summary>
        public Reference GetOneLineFormPossibleCenterLines(List<Line> possibleCenterLines)
        {
            Reference referance = null;
            if (possibleCenterLines.Count != 0)
            {
                if (possibleCenterLines.Count == 1)
                {
                    referance = possibleCenterLines[0].Reference;
                }
                else
                {
                    var lineSTart1 = possibleCenterLines[0].GetEndPoint(0);
                    var lineEnd1 = possibleCenterLines[1].GetEndPoint(0);

                    var line1Start = possibleCenterLines[0].GetEndPoint(0);
                    var line1End = possibleCenterLines[0].GetEndPoint(1);
                    bool isXEqual = false;
                    bool isYEqual = false;
                    bool isZEqual = false;
                    ResetXorYorZ(ref isXEqual, ref isYEqual, ref isZEqual);
                    // The sort axis comes from sortByX; OrderBy is stable, so each later re-sort
                    // by Z or Y keeps the previous order among lines with equal keys.
                    if (sortByX) possibleCenterLines = possibleCenterLines.OrderBy(x => x.GetEndPoint(0).X).ToList();
                    else possibleCenterLines = possibleCenterLines.OrderBy(x => x.GetEndPoint(0).Y).ToList();
                    // Re-sorts by Z when the form's start and end points share X and Y, or when
                    // the flags set by ResetXorYorZ show the chosen axis is constant.
                    if (IsXAndYEqual(_startPoint, _endPoint) || isYEqual && !sortByX || isXEqual && sortByX)
                        possibleCenterLines = possibleCenterLines.OrderBy(x => x.GetEndPoint(0).Z).ToList();
                    if (IsZEqual(_startPoint, _endPoint) && (isXEqual && sortByX))
                        possibleCenterLines = possibleCenterLines.OrderBy(x => x.GetEndPoint(0).Y).ToList();
                    // With exactly three candidates the middle one is taken directly.
                    if (possibleCenterLines.Count == 3)
                    {
                        referance = possibleCenterLines[1].Reference;
                        return referance;
                    }

                    var XYZ1Start = possibleCenterLines.First().GetEndPoint(0);
                    var XYZ1End = possibleCenterLines.Last().GetEndPoint(0);

                    // Looks for the line whose start point is equidistant, within 0.0001, from the
                    // first and last start points. With starts at X = 0, 1, 2, 3, 4 the line at 2
                    // is chosen; with 0, 1, 2, 3 none matches, and the fallback below takes index
                    // 2.
                    foreach (var line in possibleCenterLines)
                    {
                        var pointMiddle = line.GetEndPoint(0);

                        if (Math.Abs(Math.Abs(XYZ1Start.DistanceTo(pointMiddle)) - XYZ1End.DistanceTo(pointMiddle)) < 0.0001)
                        {
                            referance = line.Reference;
                            return referance;
                        }
                    }
                    // Reached only when no line is equidistant; with fewer than three candidates
                    // the last one is used.
                    referance = possibleCenterLines[Math.Min(2, possibleCenterLines.Count - 1)].Reference;
                    return referance;
                }
            }

            return referance;
        }
    }
}
