/*
 * Trims or extends line-based framing members to a planar face the user picks. PromptToTrim asks
 * for the face once and then loops, asking for one member at a time until the selection returns
 * null. For each member, TrimExtend moves the end nearest the click onto the face plane, writes
 * that end's connection data and slope parameters, and then pins or cuts the member. The frame
 * host looked up for the current member is kept in a field, and the slope step reads it, so it
 * must be set before slopes are written.
 */
using System.Linq;
using BrinoNo.ElementUtils;
using BrinoNo.ElementUtils.SelectionFilter;
using BrinoNo.Geometry;
using BrinoNo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.TrimExtend
{
    public class TrimExtendToFace
    {
        private readonly UIDocument _uiDoc;
        /// <summary>
        /// Set again for each member in TrimExtend and read later by ApplySpecialCases. It is null
        /// when the member has no stud info or no host.
        /// </summary>
        private FramingHost _frameHost;

        //Constructors
        public TrimExtendToFace(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        //Public methods
        public Result PromptToTrim()
        {
            // Any exception stops the whole session and is reported as Failed, including one
            // thrown partway through the loop.
            try
            {
                var face = SelectionUtils.PromptToSelectPlanarFace(_uiDoc, FramingLocalizationUtils.GetString("globalMessageSelectFaceForTrimBoundary"));
                // No face chosen means nothing is done and Failed is returned.
                if (face != null)
                {
                    var facePlane = face.GetPlane();
                    var atLeastOneExtended = false;
                    XYZ clickedPoint;
                    // The selection filter rejects members whose location line is parallel to the
                    // face, so picked members normally cross the plane.
                    var elementToExtend = GetElementToExtend(facePlane, out clickedPoint);
                    while (elementToExtend != null)
                    {
                        TrimExtend(elementToExtend, facePlane, clickedPoint, ref atLeastOneExtended);
                        elementToExtend = GetElementToExtend(facePlane, out clickedPoint);
                    }
                    // Returns Succeeded only if at least one member was actually moved; cancelling
                    // before any extension counts as Failed.
                    if (atLeastOneExtended)
                    {
                        return Result.Succeeded;
                    }
                }
            }
            catch
            {
                // ignored
            }
            return Result.Failed;
        }

        public void TrimExtend(FamilyInstance extendElement, Plane facePlane, XYZ clickedPoint, ref bool atLeastOneExtended, bool specialCaseTrimGrider = false)
        {
            FamilyInstance miscElement = null;
            // A copy of the line is taken before the location changes, and the slope steps use its
            // direction.
            var extendLine = LocationUtils.GetLocationCurveLineAsCopy(extendElement);

            _frameHost = StudInfo.GetStudInfoFromElement(extendElement)?.GetFrameHost(extendElement.Document);

            // Decides at the end whether the member is pinned (frame host is valid) or cut against
            // the surrounding beams (it is not).
            var extendedElementIsFrameElement =
                GLOBAL_STATE.IsValidFrameHostPredicate()(_frameHost?.ParentHost);

            var endPointExtended = LengthenShortenElement(extendElement, extendLine, clickedPoint, facePlane);
            // A value of -1 means the line never met the plane, and the member is left as it was
            // without setting atLeastOneExtended.
            if (endPointExtended == -1)
            {
                return;
            }
            // The order matters: connection data, then slopes, then pin or cut. The cut runs after
            // a regeneration, so it sees the new length and slopes.
            SetConnectionParameters(extendElement, miscElement, endPointExtended);
            SetSlopes(extendElement, extendLine, endPointExtended, facePlane);
            PinAndCutExtendedElementIfNeeded(extendElement, extendedElementIsFrameElement);

            atLeastOneExtended = true;
        }

        private void SetSlopes(FamilyInstance extendElement, Line extendLine, int endPointExtended, Plane facePlane)
        {
            var isSteelTool = GLOBAL_STATE.IsSteelTool();
            var extendElementFacing = FaceUtils.GetFacingOrientation(extendElement);

            // A value of 0 means the start of the line was moved; any other value means the end
            // was moved.
            if (endPointExtended == 0)
            {
                if (isSteelTool)
                {
                    SetStudSlopes(facePlane, extendElementFacing, extendElement, extendLine.Direction, endPointExtended);
                    // In steel mode the plain start slope parameter is reset to 0 after the stud
                    // slopes are written.
                    FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_START, 0);
                }
                else
                {
                    // Plate slopes are used when the member carries a slope parameter for that
                    // end; otherwise it is treated as a stud.
                    if (IsNoggingOrPlate(extendElement, endPointExtended))
                        SetPlateSlopes(facePlane, extendElementFacing, extendElement, extendLine.Direction, endPointExtended);
                    else SetStudSlopes(facePlane, extendElementFacing, extendElement, extendLine.Direction, endPointExtended);
                    // The cutting-element slope is the negated signed minimum slope of the line
                    // direction against the face normal, measured with the member's facing.
                    BeamCreator.SetStartSlopeCuttingElementInBPlane(extendElement, -extendLine.Direction.GetMinSlopeWithSignOnPlaneXXX(facePlane.Normal, extendElementFacing));
                }
            }
            else
            {
                if (isSteelTool)
                {
                    SetStudSlopes(facePlane, extendElementFacing, extendElement, extendLine.Direction, endPointExtended);
                    FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_END, 0);
                }
                else
                {
                    if (IsNoggingOrPlate(extendElement, endPointExtended))
                        SetPlateSlopes(facePlane, extendElementFacing, extendElement, extendLine.Direction, endPointExtended);
                    else SetStudSlopes(facePlane, extendElementFacing, extendElement, extendLine.Direction, endPointExtended);
                }
                // Unlike the start branch, this runs in both steel and non-steel modes.
                BeamCreator.SetEndSlopeCuttingElementInBPlane(extendElement, -extendLine.Direction.GetMinSlopeWithSignOnPlaneXXX(facePlane.Normal, extendElementFacing));
            }
        }

        /// <summary>
        /// Checks only for the plain or "_T" slope parameter of the chosen end.
        /// </summary>
        private static bool IsNoggingOrPlate(FamilyInstance extendElement, int endPointExtended)
        {
            return endPointExtended == 0
                ? extendElement.HasParameter(GLOBAL_PARAMETERS.SLOPE_START) || extendElement.HasParameter(GLOBAL_PARAMETERS.SLOPE_START_T)
                : extendElement.HasParameter(GLOBAL_PARAMETERS.SLOPE_END) || extendElement.HasParameter(GLOBAL_PARAMETERS.SLOPE_END_T);
        }

        private void SetStudSlopes(Plane facePlane, XYZ extendElementFacing, FamilyInstance extendElement, XYZ extendLineDirection,
            int extendEndPoint)
        {
            // The measuring plane passes through the origin, so only its orientation matters. Its
            // intersection with the face gives the direction inside the face against which the
            // slope angle is taken.
            var studSlopesMeasuringPlaneNormal =
                BlockingUpdater.GetStudSlopesMeasuringPlaneNormal(extendLineDirection, extendElementFacing);
            var slopesMeasuringPlaneIntersection = IntersectionUtils.PlanePlaneIntersection(facePlane,
                Plane.CreateByNormalAndOrigin(studSlopesMeasuringPlaneNormal, XYZ.Zero));
            // Both branches compute the same angle. The start end goes to the bottom slope and the
            // other end goes to the top slope.
            if (extendEndPoint == 0)
            {
                var extendElementAngle = BlockingUpdater.GetStudSlopeNewWay(extendLineDirection
                    , extendElementFacing,
                    slopesMeasuringPlaneIntersection.Direction);
                BeamCreator.SetBottomSlope(extendElement, extendElementAngle);
            }
            else
            {
                var extendElementAngle = BlockingUpdater.GetStudSlopeNewWay(extendLineDirection, extendElementFacing,
                    slopesMeasuringPlaneIntersection.Direction);
                BeamCreator.SetTopSlope(extendElement, extendElementAngle);
            }
        }

        /// <summary>
        /// Computes the same angle as SetStudSlopes, adjusts its sign for the host kind, and writes
        /// it to both the plain and the "_T" parameter of the extended end.
        /// </summary>
        private void SetPlateSlopes(Plane facePlane, XYZ extendElementFacing, FamilyInstance extendElement, XYZ extendLineDirection,
            int extendEndPoint)
        {
            var studSlopesMeasuringPlaneNormal =
                BlockingUpdater.GetStudSlopesMeasuringPlaneNormal(extendLineDirection, extendElementFacing);
            var slopesMeasuringPlaneIntersection = IntersectionUtils.PlanePlaneIntersection(facePlane,
                Plane.CreateByNormalAndOrigin(studSlopesMeasuringPlaneNormal, XYZ.Zero));
            if (extendEndPoint == 0)
            {
                var extendElementAngle = BlockingUpdater.GetStudSlopeNewWay(extendLineDirection
                    , extendElementFacing,
                    slopesMeasuringPlaneIntersection.Direction);
                extendElementAngle = ApplySpecialCases(extendElementAngle, extendElement);
                FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_START, extendElementAngle);
                FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_START_T, extendElementAngle);
            }
            else
            {
                var extendElementAngle = BlockingUpdater.GetStudSlopeNewWay(extendLineDirection
                    , extendElementFacing,
                    slopesMeasuringPlaneIntersection.Direction);
                extendElementAngle = ApplySpecialCases(extendElementAngle, extendElement);
                FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_END, extendElementAngle);
                FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_END_T, extendElementAngle);
            }
        }

        /// <summary>
        /// Only the sign changes. For a wall host, 0.3 stays 0.3; for a floor or roof host, 0.3
        /// becomes -0.3. With no host, 0.3 also becomes -0.3 when the usage is "Girder Joist", or
        /// when the member is a plate for formulas and the global state is roof.
        /// </summary>
        private double ApplySpecialCases(double slope, FamilyInstance extendElement)
        {
            var isWall = _frameHost?.IsWall() ?? false;
            if (isWall) return slope;
            var isFloorRoof = _frameHost?.IsFloorRoof() ?? false;
            var changeSloper = !isWall;
            // A floor or roof host is flipped exactly once, and clearing changeSloper stops the
            // girder or roof rule from flipping it back.
            if (isFloorRoof)
            {
                slope = -slope;
                changeSloper = false;
            }
            if (changeSloper)
            {
                // Precedence groups this as usage OR (plate AND (roof | isFloorRoof)). isFloorRoof
                // is always false on this path.
                if (BeamCreator.GetBeamUsage(extendElement) == "Girder Joist" || BeamCreator.IsPlateForFormulas(extendElement) && GLOBAL_STATE.IsRoof()| isFloorRoof)
                {
                    slope = -slope;
                }
            }
            return slope;
        }

        /// <summary>
        /// Returns which end was moved: 0 for the start, another value for the end, and -1 when the
        /// unbounded line misses the plane.
        /// </summary>
        private int LengthenShortenElement(FamilyInstance extendElement, Line extendLine, XYZ clickedPoint, Plane facePlane)
        {
            var endPointExtended = -1;
            // The line is made unbounded so that a face beyond either end can still be reached,
            // which allows extending as well as trimming.
            var intersection = IntersectionUtils.CurvePlaneIntersection(LineUtils.MakeLineUnbound(extendLine), facePlane);
            if (intersection != null)
            {
                // The clicked point decides which end is moved to the intersection.
                var newLine = LineUtils.ExtendLineToPoint(extendLine, intersection, clickedPoint, out endPointExtended);
                if (newLine != null)
                {
                    // A pinned element has to be unpinned before its location curve can be
                    // changed.
                    if (extendElement.Pinned)
                    {
                        extendElement.Pinned = false;
                    }
                    LocationUtils.SetLocationCurveCurve(extendElement, newLine);
                }
            }
            return endPointExtended;
        }
        /// <summary>
        /// No element is passed as the connection partner, so the end is joined to the face rather
        /// than to another member.
        /// </summary>
        private void SetConnectionParameters(FamilyInstance extendElement, FamilyInstance extendTo, int endPointExtended)
        {
            if (endPointExtended == 0) //from start extend to end
            {
                BeamCreator.SetStartData(extendElement, null, true, true, true, false, false, true);
            }
            else
            {
                BeamCreator.SetEndData(extendElement, null, true, true, true, false, false);
            }
        }
        /// <summary>
        /// Frame members are pinned back after the change, while other members are left unpinned
        /// and cut against the beams around them.
        /// </summary>
        private void PinAndCutExtendedElementIfNeeded(FamilyInstance extendElement, bool extendedElementIsFrameElement)
        {
            if (extendedElementIsFrameElement)
            {
                extendElement.Pinned = true;
            }
            // The document is regenerated first, so the cut works on the updated geometry.
            _uiDoc.RegenerateWithRefreshActiveView();
            if (!extendedElementIsFrameElement)
            {
                MultiHostCutBeamsService.CutBeamWithAroundBeams(extendElement);
            }
        }

        /// <summary>
        /// Unlike TrimExtendCommon.GetElementToExtend, this version also requires the location line
        /// not to be parallel to the face plane.
        /// </summary>
        public FamilyInstance GetElementToExtend(Plane facePlane, out XYZ clickedPoint)
        {
            var filter = new LogicalAndSelectionFilter(new LineBasedStrFramingFilter(),
                new Classes.Selection.Filters.LocationLineNotParallelToPlane(facePlane));
            return SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, filter,
                Localization.GetString("messageSelectelementToExtend"), out clickedPoint) as FamilyInstance;
        }
    }
}
