/*
 * Gathers dimension points and their references at both ends of one wall. The wall supplies its
 * own points unless a wall is joined at that end, in which case the points come from that wall's
 * faces where they cross the dimension line. GetWallEndsOrConnectingWallsOuterFaces handles end 0
 * and then end 1 with the same steps. Before each end's face intersections are used,
 * SpcecialCalseTwoNonMasterWallsBetweenMaster may add a point itself or empty the intersection
 * list the caller holds. Results are appended to the shared dimensionElements list; the picked
 * dimension point, _uiApp and oneOfMultipleWall are fields of the form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using BrinoNo.Revit.UnitUtilities;
using Autodesk.Revit.DB.Structure;
using BrinoNo.Geometry;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Extentions;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : Form
    {
        /// <summary>
        /// Adds at most a few elements per end to dimensionElements. oneStart and oneEnd are
        /// compared against the first and last entries of dimTheOneWall.PointAndReference to decide
        /// which of the wall's own points belongs to which end. Both ends are handled in the same
        /// call, so elements for end 0 always precede those for end 1.
        /// </summary>
        public void GetWallEndsOrConnectingWallsOuterFaces(Wall theOneWall, List<Wall> joinedWalls, DimensionedElement dimTheOneWall,
            ref List<DimensionedElement> dimensionElements, Line myLine, XYZ oneStart, XYZ oneEnd, List<Wall> masterWalls)
        {
            // The empty catch swallows any exception, such as an empty PointAndReference or a
            // foundFaces list shorter than the intersections. Elements added before the failure
            // stay in the list.
            try
            {
                // With no point list, neither end contributes anything.
                if (dimTheOneWall.PointAndReference != null)
                {

                    // The end-0 branch: when ConnectingByEndsList0 is false, one of the wall's own
                    // points is used directly.
                    if (!ConnectingByEndsList0(theOneWall, joinedWalls))
                    {

                        // If the first stored point sits on oneStart, that point is the start end;
                        // otherwise the list is taken as reversed and the last point is used.
                        if (dimTheOneWall.PointAndReference.First().Point.IsAlmostEqualTo(oneStart))
                        {
                            // Every own-end element is keyed to the oneOfMultipleWall field's Id
                            // and category, not to theOneWall.
                            DimensionedElement dimensionEl = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                            dimensionEl.AddPointAndReference(dimTheOneWall.PointAndReference.First().Point, dimTheOneWall.PointAndReference.First().ReferenceAPI, null);
                            dimensionElements.Add(dimensionEl);
                        }
                        else
                        {
                            DimensionedElement dimensionEl = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                            dimensionEl.AddPointAndReference(dimTheOneWall.PointAndReference.Last().Point, dimTheOneWall.PointAndReference.Last().ReferenceAPI, null);
                            dimensionElements.Add(dimensionEl);
                        }
                    }
                    else
                    {
                        // May be null; intersections are then left empty and the code falls
                        // through to the own-point fallback below.
                        Wall oneConnectedWall = ConnectingByEndsList0Wall(theOneWall, joinedWalls);


                        List<Face> foundFaces = new List<Face>();
                         List<XYZ> connectedIntersections = new List<XYZ>();
                        // foundFaces is filled in step with the returned points, so index i of
                        // each list describes the same hit.
                        if (oneConnectedWall != null) { connectedIntersections = IntersectionUtils.FindIntersectionsMethod(myLine, oneConnectedWall, ref foundFaces, _uiApp); }

                        // Runs before the Count check because it can clear connectedIntersections
                        // (shared by ref) or add its own offset-line point.
                        bool directionSpecialCase = SpcecialCalseTwoNonMasterWallsBetweenMaster(theOneWall, dimensionElements, myLine, masterWalls, oneConnectedWall, ref connectedIntersections, 0);

                        // False only when the special case has already added a point, so nothing
                        // more is added for this end.
                        if (directionSpecialCase)
                        {

                            // Two or more hits means the dimension line crosses both faces of the
                            // joined wall; only the first two are used.
                            if (connectedIntersections.Count > 1)
                            {

                                // Skips a hit that coincides with either of this wall's own
                                // points, so the same location is not dimensioned twice.
                                if (!dimTheOneWall.PointAndReference.First().Point.IsAlmostEqualTo(connectedIntersections[0]) && !dimTheOneWall.PointAndReference.Last().Point.IsAlmostEqualTo(connectedIntersections[0]))
                                {
                                    DimensionedElement dimensionEl = new DimensionedElement(oneConnectedWall.Id, oneConnectedWall.Category.Id);
                                    // Relies on foundFaces[0] belonging to
                                    // connectedIntersections[0]; the element is keyed to the
                                    // joined wall.
                                    dimensionEl.AddPointAndReference(connectedIntersections[0], foundFaces[0].Reference, null);
                                    dimensionElements.Add(dimensionEl);
                                }
                                if (!dimTheOneWall.PointAndReference.First().Point.IsAlmostEqualTo(connectedIntersections[1]) && !dimTheOneWall.PointAndReference.Last().Point.IsAlmostEqualTo(connectedIntersections[1]))
                                {
                                    DimensionedElement dimensionEl = new DimensionedElement(oneConnectedWall.Id, oneConnectedWall.Category.Id);
                                    dimensionEl.AddPointAndReference(connectedIntersections[1], foundFaces[1].Reference, null);
                                    dimensionElements.Add(dimensionEl);
                                }
                            }
                            else
                            {
                                // Already guaranteed by the outer check, so this branch always
                                // runs.
                                if (dimTheOneWall.PointAndReference != null)
                                {
                                    // Looks for a non-perpendicular join at end 0 instead; when
                                    // found, the reference is delegated to the provider with end
                                    // index 0.
                                    oneConnectedWall = ConnectingByEndsList0WallNotPerpendicullary(theOneWall, joinedWalls);
                                    if (oneConnectedWall != null)
                                    {
                                        NonPerpendicularWallJoinReferenceProvider GetNonPerpendicullary = new NonPerpendicularWallJoinReferenceProvider(_uiApp, pickedDimensionPoint, myLine);
                                       GetNonPerpendicullary.GetVerticalEdgeReferenceInNonPerpendicularWallJoin(theOneWall, dimensionElements, myLine, oneConnectedWall, 0);
                                    }
                                    else if (dimTheOneWall.PointAndReference.First().Point.IsAlmostEqualTo(oneStart))
                                    {
                                       

                                        // No non-perpendicular join: the wall's own point matching
                                        // oneStart is used, first checking the first entry, then
                                        // the last.
                                        DimensionedElement dimensionEl = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                                        dimensionEl.AddPointAndReference(dimTheOneWall.PointAndReference.First().Point, dimTheOneWall.PointAndReference.First().ReferenceAPI, null);
                                        dimensionElements.Add(dimensionEl);
                                    }
                                    else if (dimTheOneWall.PointAndReference.Last().Point.IsAlmostEqualTo(oneStart))
                                    {
                                        DimensionedElement dimensionEl = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                                        dimensionEl.AddPointAndReference(dimTheOneWall.PointAndReference.Last().Point, dimTheOneWall.PointAndReference.Last().ReferenceAPI, null);
                                        dimensionElements.Add(dimensionEl);
                                    }
                                    else
                                    {
                                        // Neither point is exactly at oneStart, so the closer one
                                        // wins; e.g. first at 2 ft and last at 10 ft from oneStart
                                        // picks the first.
                                        double distToStart = oneStart.DistanceTo(dimTheOneWall.PointAndReference.First().Point);
                                        double distToEnd = oneStart.DistanceTo(dimTheOneWall.PointAndReference.Last().Point);

                                        if (distToStart < distToEnd)
                                        {
                                            DimensionedElement dimensionEl = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                                            dimensionEl.AddPointAndReference(dimTheOneWall.PointAndReference.First().Point, dimTheOneWall.PointAndReference.First().ReferenceAPI, null);
                                            dimensionElements.Add(dimensionEl);
                                        }
                                        else
                                        {
                                            DimensionedElement dimensionEl = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                                            dimensionEl.AddPointAndReference(dimTheOneWall.PointAndReference.Last().Point, dimTheOneWall.PointAndReference.Last().ReferenceAPI, null);
                                            dimensionElements.Add(dimensionEl);
                                        }
                                    }
                                    
                                }
                                    
                            }      
                        }
                        
                    }


                    // The end-1 branch mirrors end 0 but checks against oneEnd.
                    if (!ConnectingByEndsList1(theOneWall, joinedWalls))
                    {
                        // Last point on oneEnd is used as is; otherwise the list is taken as
                        // reversed and the first point is used.
                        if (dimTheOneWall.PointAndReference.Last().Point.IsAlmostEqualTo(oneEnd))
                        {
                            DimensionedElement dimensionEl = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                            dimensionEl.AddPointAndReference(dimTheOneWall.PointAndReference.Last().Point, dimTheOneWall.PointAndReference.Last().ReferenceAPI, null);
                            dimensionElements.Add(dimensionEl);
                        }
                        else
                        {

                            DimensionedElement dimensionEl = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                            dimensionEl.AddPointAndReference(dimTheOneWall.PointAndReference.First().Point, dimTheOneWall.PointAndReference.First().ReferenceAPI, null);
                            dimensionElements.Add(dimensionEl);
                        }
                    }
                    else
                    {
                        // Same join lookup as end 0, using the end-1 helpers.
                        Wall oneConnectedWall = ConnectingByEndsList1Wall(theOneWall, joinedWalls);


                        List<Face> foundFaces = new List<Face>();
                        List<XYZ> connectedIntersections = new List<XYZ>();
                        if (oneConnectedWall != null) { connectedIntersections = IntersectionUtils.FindIntersectionsMethod(myLine, oneConnectedWall, ref foundFaces, _uiApp); }

                        // Passing 1 tells the special case that the end-1 join is being examined.
                        bool directionSpecialCase = SpcecialCalseTwoNonMasterWallsBetweenMaster(theOneWall, dimensionElements, myLine, masterWalls, oneConnectedWall, ref connectedIntersections, 1);

                        if (directionSpecialCase)
                        {

                            // Same two-hit handling as end 0, with the same duplicate filter
                            // against the wall's own points.
                            if (connectedIntersections.Count > 1)
                            {

                                if (!dimTheOneWall.PointAndReference.First().Point.IsAlmostEqualTo(connectedIntersections[0]) && !dimTheOneWall.PointAndReference.Last().Point.IsAlmostEqualTo(connectedIntersections[0]))
                                {
                                    DimensionedElement dimensionEl = new DimensionedElement(oneConnectedWall.Id, oneConnectedWall.Category.Id);
                                    dimensionEl.AddPointAndReference(connectedIntersections[0], foundFaces[0].Reference, null);
                                    dimensionElements.Add(dimensionEl);
                                }
                                if (!dimTheOneWall.PointAndReference.First().Point.IsAlmostEqualTo(connectedIntersections[1]) && !dimTheOneWall.PointAndReference.Last().Point.IsAlmostEqualTo(connectedIntersections[1]))
                                {
                                    DimensionedElement dimensionEl = new DimensionedElement(oneConnectedWall.Id, oneConnectedWall.Category.Id);
                                    dimensionEl.AddPointAndReference(connectedIntersections[1], foundFaces[1].Reference, null);
                                    dimensionElements.Add(dimensionEl);
                                }
                                
                            }
                            else
                            {
                                 // Unlike end 0, there is no re-check of PointAndReference here.
                                 oneConnectedWall = ConnectingByEndsList1WallNotPerpendicullary(theOneWall, joinedWalls);
                                if (oneConnectedWall != null)
                                {
                                    NonPerpendicularWallJoinReferenceProvider GetNonPerpendicullary = new NonPerpendicularWallJoinReferenceProvider(_uiApp, pickedDimensionPoint, myLine);
                                    GetNonPerpendicullary.GetVerticalEdgeReferenceInNonPerpendicularWallJoin(theOneWall, dimensionElements, myLine, oneConnectedWall, 1);

                                }
                                else if (dimTheOneWall.PointAndReference.Last().Point.IsAlmostEqualTo(oneEnd))
                                {
                                    DimensionedElement dimensionEl = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                                    dimensionEl.AddPointAndReference(dimTheOneWall.PointAndReference.Last().Point, dimTheOneWall.PointAndReference.Last().ReferenceAPI, null);
                                    dimensionElements.Add(dimensionEl);
                                }
                                else if (dimTheOneWall.PointAndReference.Last().Point.IsAlmostEqualTo(oneStart))
                                {
                                    DimensionedElement dimensionEl = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                                    dimensionEl.AddPointAndReference(dimTheOneWall.PointAndReference.First().Point, dimTheOneWall.PointAndReference.First().ReferenceAPI, null);
                                    dimensionElements.Add(dimensionEl);
                                }
                                else
                                {
                                    // The point farther from oneStart is chosen, the opposite of
                                    // end 0; e.g. first at 2 ft and last at 10 ft from oneStart
                                    // picks the last.
                                    double distToStart = oneStart.DistanceTo(dimTheOneWall.PointAndReference.First().Point);
                                    double distToEnd = oneStart.DistanceTo(dimTheOneWall.PointAndReference.Last().Point);

                                    if (distToStart < distToEnd)
                                    {
                                        DimensionedElement dimensionEl = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                                        dimensionEl.AddPointAndReference(dimTheOneWall.PointAndReference.Last().Point, dimTheOneWall.PointAndReference.Last().ReferenceAPI, null);
                                        dimensionElements.Add(dimensionEl);
                                    }
                                    else
                                    {
                                        DimensionedElement dimensionEl = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                                        dimensionEl.AddPointAndReference(dimTheOneWall.PointAndReference.First().Point, dimTheOneWall.PointAndReference.First().ReferenceAPI, null);
                                        dimensionElements.Add(dimensionEl);
                                    }
                                }
                            }
                        }
                    }


                }
            }
            catch { }
        }

        /// <summary>
        /// Returns true when the caller should go on with its own handling, and false only after
        /// adding a point here. Besides its return value, it can also clear connectedIntersections,
        /// which pushes the caller into its fallback branch.
        /// </summary>
        private bool SpcecialCalseTwoNonMasterWallsBetweenMaster(Wall theOneWall, List<DimensionedElement> dimensionElements, Autodesk.Revit.DB.Line myLine, List< Wall> masterWalls, Wall connectedWall, ref List<XYZ> connectedIntersections, int endPoint)
        {
            // Stays true unless a point is found on the offset line.
            bool directionSpecialCase = true;

            // Applies only when IsTwoOtherWallConnectionBetweenMasters holds for this end and a
            // joined wall exists; a null connectedWall always returns true.
            if (IsTwoOtherWallConnectionBetweenMasters(theOneWall, masterWalls, endPoint) && connectedWall != null)
            {
                                    
                    // pickedSide is used below as a direction, scaled by the wall width to shift
                    // the dimension line.
                    XYZ pickedSide = PickSide(theOneWall, pickedDimensionPoint, myLine);

                    Curve connectedWallCur = LocationUtils.GetLocationCurveCurve(connectedWall);

                    // End point 1 of this wall's location curve is used as the reference point for
                    // both ends.
                    XYZ mainwallStartP = LocationUtils.GetLocationCurveCurve(theOneWall).GetEndPoint(1);
                    XYZ connectedWallP = connectedWallCur.GetEndPoint(0);
                    // Chooses the joined wall's endpoint farther from that point; e.g. distances 1
                    // ft to end 0 and 8 ft to end 1 select end 1.
                    if (mainwallStartP.DistanceTo(connectedWallCur.GetEndPoint(0)) < mainwallStartP.DistanceTo(connectedWallCur.GetEndPoint(1)))
                    {
                        connectedWallP = connectedWallCur.GetEndPoint(1);
                    }
                    
                    // Tests whether the direction toward the joined wall's far end points to the
                    // picked side, with zero tolerance.
                    bool pickedSideIsSameAsWallInsOut = VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(mainwallStartP, (connectedWallP)), pickedSide, 0d);

                    if (pickedSideIsSameAsWallInsOut)
                    {

                        // With no hits on the original line, the line is shifted and intersected
                        // again.
                        if (connectedIntersections.Count == 0)
                        {
                            Curve myLineInsOutNew = myLine.Clone();
                            // Translates the line by one wall thickness toward the picked side;
                            // Width is in Revit internal units, as the line coordinates are.
                            myLineInsOutNew =  myLineInsOutNew.CreateTransformed((Transform.CreateTranslation((pickedSide * theOneWall.Width))));
                            List<Face> foundFacesInsOut = new List<Face>();
                            List<XYZ> conPntsNew = IntersectionUtils.FindIntersectionsMethod(myLineInsOutNew, connectedWall, ref foundFacesInsOut, _uiApp);

                            // Fewer than two hits on the shifted line leaves the result true with
                            // an empty list, so the caller uses its fallback.
                            if (conPntsNew.Count > 1)
                            {
                                XYZ midP = LocationUtils.GelLocationMiddlePoint(theOneWall);

                                // Of the shifted-line hits, the one nearest this wall's location
                                // midpoint is kept.
                                XYZ neededP = conPntsNew.OrderBy(x => midP.DistanceTo(x)).FirstOrDefault();
                                // Recovers that point's index so the matching face in
                                // foundFacesInsOut can be taken.
                                int id = conPntsNew.FindIndex(x => x.IsTwoPointsEqual(neededP));
                                
                                if (id != -1)
                                {
                                    DimensionedElement dimensionEl = new DimensionedElement(connectedWall.Id, connectedWall.Category.Id);
                                    dimensionEl.AddPointAndReference(conPntsNew[id], foundFacesInsOut[id].Reference, null);
                                    dimensionElements.Add(dimensionEl);

                                    // Signals the caller that this end is already handled.
                                    directionSpecialCase = false;
                                }
                            }


                        }
                        else 
                        {
                            // Hits on the original line are discarded when the join points to the
                            // picked side. The list object is shared with the caller, so its Count
                            // becomes 0 there too.
                            connectedIntersections.Clear();
                        }
                    }
            }
            // True also when the special-case condition does not apply, leaving
            // connectedIntersections untouched.
            return directionSpecialCase;
        }
    }
}
