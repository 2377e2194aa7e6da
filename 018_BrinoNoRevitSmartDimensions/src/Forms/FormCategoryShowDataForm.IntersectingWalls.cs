/*
 * Builds the data behind wall dimensions: it finds where a shifted dimension line crosses joined
 * walls and gets a face, edge or wall-center reference for each crossing. It also works out which
 * side of the master wall line the user picked. Each point and reference goes into a
 * DimensionedElement, whose combined list is re-sorted on every add along the dimension direction.
 * The static fields _startPoint, _endPoint and sortByX are shared with that sorting, so SetSortByX
 * must run once the end points are set and before any points are added. ResetXorYorZ reads the
 * active view through the static _uiAppStatic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;
using Autodesk.Revit.DB;
using BrinoNo.Geometry;
using BrinoNo.Geometry.DataClasses;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : Form
    {
        #region ======= public methodes

        /// <summary>
        /// Chooses the axis that DimensionedElement sorts by. Points are sorted by X unless the
        /// start and end X values are within 0.0001 of each other. For example, start (0,0,0) and
        /// end (0,5,0) give false, so points are sorted by Y.
        /// </summary>
        private static void SetSortByX()
        {
            try
            {
                sortByX = false;
                if (Math.Abs(_startPoint.X - _endPoint.X) <= 0.0001)
                {
                    sortByX = false;
                }
                else
                {
                    sortByX = true;
                }
            }
            catch { }
        }

        #endregion

        #region ======= private methods

        #region AddReferencesCheckForSystemOpenings
        /// <summary>
        /// בסיובוף יש Reference null
        /// ולכן צריך לקחת את הקצה שלו
        /// </summary>
        static void AddReferencesCheckForSystemOpenings
        (
            List<Face> faces,
            List<XYZ> intersections,
            DimensionedElement dimMode2,
            Wall oneOfMultipleWall
        )
        {
            // Faces and intersections are read by the same index, so faces needs at least as many
            // entries as intersections.
            for (int i = 0; i < intersections.Count; i++)
            {
                // A face with no Reference cannot be dimensioned directly, so an edge of that face
                // is used instead.
                if (intersections[i] != null && 
                    faces[i].Reference == null)
                {
                    Edge edge = null;

                    try
                    {
                        List<Edge> edges = faces[i].GetEdges();

                        XYZ wallVec =
                            oneOfMultipleWall.GetVectorOfElementLocationLine();

                        // Prefers a referenceable edge whose curve is perpendicular to the wall's
                        // location line, which makes it an edge across the wall.
                        edge = edges.FirstOrDefault(x =>
                             x.Reference != null &&
                             VectorUtils.IsVectorsPerpendicular
                                (
                                    x.AsCurve().GetVectorOfCurve(),
                                    wallVec
                                )
                        );

                        // Falls back to the first edge. That edge may have no Reference, and then
                        // the face branch below is used.
                        if (edge == null)
                        {
                            edge = edges.First();
                        }
                    }
                    catch { }

                    if (edge != null && edge.Reference != null)
                    {
                        dimMode2.AddPointAndReference
                            (intersections[i],
                            edge.Reference);

                        continue;
                    }
                }

                // Used for normal faces, and for null points or faces with no usable edge.
                // AddPointAndReference ignores the call when the point or the reference is null.
                dimMode2.AddPointAndReference
                            (intersections[i],
                            faces[i].Reference);
            }
        }

        #endregion

        #region DoIntersectingWallsInOneSide [ only for multiple walls]
        /// <summary>
        /// Builds the same bound line from shiftedStartPoint to shiftedEndPoint for every joined
        /// wall and intersects it with that wall. In center-line mode, each wall adds one
        /// DimensionedElement holding its center-line point. Otherwise, a wall with exactly two
        /// crossings adds both face references. After the loop, the ref lists faces and
        /// intersections hold only the last wall's results.
        /// </summary>
        void DoIntersectingWallsInOneSide
            (
                bool getWallCenterLines,
                ref Line shiftedToSideLine,

                List<Wall> joinedWalls,
                XYZ masterOrientation,
                ref List<Face> faces,
                List<DimensionedElement> dimensionElements,
                ref List<XYZ> intersections,

                XYZ shiftedStartPoint,
                XYZ shiftedEndPoint,

                bool shiftToWallOrientationSide
            )
        {
            foreach (Wall joinedWall in joinedWalls)
            {
                var locationCurve =
                            joinedWall.Location as LocationCurve;

                var line_wallCurve_ =
                    locationCurve.Curve as Line;

                // Both lists are passed by ref, so clearing them also clears the caller's lists.
                // Without this, one wall's faces would stay paired with another wall's points.
                intersections.Clear();
                faces.Clear();

                var newShiftedLine_WithCorrectDirection_ =
                    LineUtils.NewLineBound
                    (
                        shiftedStartPoint,
                        shiftedEndPoint
                    );

                // The caller gets the bound shifted line back through this ref parameter.
                shiftedToSideLine = newShiftedLine_WithCorrectDirection_;

                PointAndReference intersectionWithWallCenter = null;

                if (getWallCenterLines)
                {
                    intersections =
                    IntersectionUtils.FindIntersectionsMethod
                        (
                            newShiftedLine_WithCorrectDirection_,
                            joinedWall,
                            ref faces,
                            _uiApp
                        );

                    // A wall the line does not cross is skipped, so no center-line lookup is done
                    // for it.
                    if (intersections.Count != 0)
                    {
                        GetWallCenterLine
                            (
                                joinedWall,
                                newShiftedLine_WithCorrectDirection_,
                                ref intersectionWithWallCenter
                            );

                        // The center reference is added only when GetWallCenterLine has filled in
                        // both a point and an API reference. If not, the wall adds nothing.
                        if (intersectionWithWallCenter != null &&
                            intersectionWithWallCenter.Point != null &&
                            intersectionWithWallCenter.ReferenceAPI != null)
                        {
                            var dimensionWallEdge = new DimensionedElement
                            (
                                joinedWall.Id,
                                joinedWall.Category.Id
                            );

                            dimensionWallEdge.AddPointAndReference
                                (
                                    intersectionWithWallCenter.Point,
                                    intersectionWithWallCenter.ReferenceAPI
                                );

                            dimensionElements.Add(dimensionWallEdge);
                        }
                    }
                }
                else
                {
                    intersections =
                    IntersectionUtils.FindIntersectionsMethod
                        (
                            newShiftedLine_WithCorrectDirection_,
                            joinedWall,
                            ref faces,
                            _uiApp
                        );

                    var dimensionWallEdge = new DimensionedElement
                            (
                                 joinedWall.Id,
                                 joinedWall.Category.Id
                            );

                    // Walls with any crossing count other than two, such as zero or three, add no
                    // element.
                    if (intersections.Count == 2)
                    {
                        // Both points are moved by masterOrientation: against it when
                        // shiftToWallOrientationSide is true, along it otherwise. The references
                        // stay those of the faces that were hit.
                        if (shiftToWallOrientationSide)
                        {
                            intersections[0] =
                                intersections[0] - masterOrientation * 1;
                            intersections[1] =
                                intersections[1] - masterOrientation * 1;
                        }
                        else
                        {
                            intersections[0] =
                                intersections[0] + masterOrientation * 1;
                            intersections[1] =
                                intersections[1] + masterOrientation * 1;
                        }

                        dimensionWallEdge.AddPointAndReference
                            (intersections[0], faces[0].Reference);

                        dimensionWallEdge.AddPointAndReference
                            (intersections[1], faces[1].Reference);

                        dimensionElements.Add(dimensionWallEdge);
                    }
                }
            }
        }
        #endregion

        #region CalculatePickedSideOrientationForMultipleWalls
        /// <summary>
        /// Returns a unit vector perpendicular to the master line that points toward the picked
        /// sidePoint. It returns null if sidePoint cannot be projected onto the line.
        /// </summary>
        XYZ CalculatePickedSideOrientationForMultipleWalls(Line lcMasterLine)
        {
            XYZ pickedOrientationMultipleWalls = null;

            //כי נקבל בטוח סכום 1

            XYZ mVector =
                (lcMasterLine.GetEndPoint(1) -
                lcMasterLine.GetEndPoint(0)).Normalize();

            // Project on a bound line gives the nearest point on the segment. For a sidePoint
            // beyond either end, that nearest point is an end point rather than the foot of the
            // perpendicular.
            IntersectionResult pp_ =
                lcMasterLine.Project(sidePoint);

            XYZ newProjectedPoint = null;
            if (pp_ != null)
            {
                newProjectedPoint = pp_.XYZPoint;
            }

            if (newProjectedPoint != null)
            {
                pickedOrientationMultipleWalls =
                    (sidePoint - newProjectedPoint).Normalize();

                var dotProduct =
                    pickedOrientationMultipleWalls.DotProduct(mVector);

                // A dot product near zero means the vector is already perpendicular and is
                // returned as is. For a master line from (0,0,0) to (10,0,0) and sidePoint
                // (3,2,0), the result is (0,1,0) right away.
                if (Math.Abs(dotProduct) >= 0.0001)
                {
                    // For a sidePoint such as (12,2,0), the clamped projection (10,0,0) gives a
                    // slanted vector with a dot of about 0.707. An unbound line through sidePoint
                    // along the master direction is built instead. Projecting (0,0,0) onto it
                    // gives (0,2,0), so the result is (0,1,0).
                    Line checkLine =
                        LineUtils.NewLineUnbound
                            (sidePoint, mVector);

                    var checkProjectedPoint =
                        checkLine.Project(lcMasterLine.GetEndPoint(0));

                    if (checkProjectedPoint != null)
                    {
                        pickedOrientationMultipleWalls =
                            (checkProjectedPoint.XYZPoint -
                            lcMasterLine.GetEndPoint(0)).Normalize();

                        dotProduct =
                        pickedOrientationMultipleWalls.DotProduct(mVector);

                        // If the result still has a component along the line, the projection is
                        // repeated on a line built with the reversed direction.
                        if (Math.Abs(dotProduct) >= 0.0001)
                        {
                            var opositeMVector =
                                mVector.Negate();

                            checkLine =
                            LineUtils.NewLineUnbound
                            (
                                sidePoint,
                                opositeMVector
                            );

                            var opositeCheckProjectedPoint =
                            checkLine.Project
                                (lcMasterLine.GetEndPoint(0));

                            if (opositeCheckProjectedPoint != null)
                            {
                                pickedOrientationMultipleWalls =
                                (opositeCheckProjectedPoint.XYZPoint -
                                lcMasterLine.GetEndPoint(0)).Normalize();
                            }
                        }
                    }
                }
            }

            return pickedOrientationMultipleWalls;
        }
        #endregion

        #region DimensionedElement
        /// <summary>
        /// Holds the element and category ids and the points and references collected for one
        /// dimensioned element. IntersectionPoints and References are parallel lists kept in
        /// insertion order. PointAndReference is re-sorted after every add, so its order can differ
        /// from the other two lists.
        /// </summary>
        public class DimensionedElement
        {
            public DimensionedElement(ElementId elementId, ElementId categoryId)
            {
                _elementId = elementId;
                _categoryId = categoryId;
            }

            private ElementId _elementId;
            public ElementId ElementId
            {
                get
                {
                    return _elementId;
                }
                set
                {
                    _elementId = value;
                }
            }

            private ElementId _categoryId;
            public ElementId CategoryId
            {
                get
                {
                    return _categoryId;
                }
                set
                {
                    _categoryId = value;
                }
            }

            private List<XYZ> _intersectionPoints;
            public List<XYZ> IntersectionPoints
            {
                get
                {
                    return _intersectionPoints;
                }
                set
                {
                    _intersectionPoints = value;
                }
            }

            private List<Reference> _references;
            public List<Reference> References
            {
                get
                {
                    return _references;
                }
                set
                {
                    _references = value;
                }
            }

            private List<PointAndReference> _pointAndReference;
            public List<PointAndReference> PointAndReference
            {
                get
                {
                    return _pointAndReference;
                }
                set
                {
                    _pointAndReference = value;
                }
            }

            public void AddPointAndReference
                (XYZ intersectionPoint,
                Reference reference,
                string tag = null)
            {
                // The lists are created on the first add, so all three collections stay null until
                // AddPointAndReference is called.
                if (_intersectionPoints == null)
                {
                    _intersectionPoints = new List<XYZ>();
                }

                if (_references == null)
                {
                    _references = new List<Reference>();
                }

                if (_pointAndReference == null)
                {
                    _pointAndReference = new List<PointAndReference>();
                }

                // A pair is stored only when both the point and the reference are non-null.
                // Anything else is dropped without a trace.
                if (intersectionPoint != null && reference != null)
                {
                    _intersectionPoints.Add(intersectionPoint);
                    _references.Add(reference);

                    _pointAndReference.Add
                        (
                            new PointAndReference(
                                intersectionPoint,
                                reference,
                                tag)
                        );

                    // The sort axis comes from the static sortByX. The result therefore depends on
                    // SetSortByX having run for the current start and end points.
                    if (sortByX)
                    {
                        _pointAndReference =
                        _pointAndReference.OrderBy
                        (x => x.Point.X).ToList();
                    }
                    else
                    {
                        _pointAndReference =
                        _pointAndReference.OrderBy
                        (x => x.Point.Y).ToList();
                    }

                    bool resetX = false;
                    bool resetY = false;
                    bool resetZ = false;

                    // The view-direction flags decide whether a later sort by Z or Y replaces the
                    // first ordering.
                    ResetXorYorZ(ref resetX, ref resetY, ref resetZ);

                    // OrderBy is a stable sort, so each later sort keeps the earlier order for
                    // equal keys. For a vertical dimension from (5,0,0) to (5,0,10), the equal X
                    // values make sortByX false and cause this sort by Z.
                    if ((IsXEqual(_startPoint, _endPoint)) || ((resetY) && !sortByX) || ((resetX) && (sortByX)))
                    {
                        _pointAndReference =
                            _pointAndReference.OrderBy
                                (x => x.Point.Z).ToList();
                    }

                    // When start and end share Z, the view looks along X, and sortByX is set,
                    // points are ordered by Y.
                    if ((IsZEqual(_startPoint, _endPoint)) && (resetX) && sortByX)
                    {
                        _pointAndReference =
                            _pointAndReference.OrderBy
                                (x => x.Point.Y).ToList();
                    }
                }
            }

            /// <summary>
            /// Sets each flag when the active view's ViewDirection matches the positive or negative
            /// unit axis within IsZeroLength's tolerance. A flag is never cleared here, so callers
            /// pass in false values.
            /// </summary>
            private void ResetXorYorZ(ref bool resetX, ref bool resetY, ref bool resetZ)
            {
                View view =
                    FormCategoryShowDataForm._uiAppStatic.ActiveUIDocument.Document.ActiveView;
                var x1_ =
                view.ViewDirection.Subtract
                (
                    new XYZ(0, 1, 0)
                ).IsZeroLength();

                var x2_ =
                view.ViewDirection.Subtract
                (
                    new XYZ(0, -1, 0)
                ).IsZeroLength();
                if (x1_ || x2_)
                {
                    resetY = true;
                }

                //X

                var x3_ =
                view.ViewDirection.Subtract
                (
                    new XYZ(1, 0, 0)
                ).IsZeroLength();

                var x4_ =
                view.ViewDirection.Subtract
                (
                    new XYZ(-1, 0, 0)
                ).IsZeroLength();
                if (x3_ || x4_)
                {
                    resetX = true;
                }

                var x5_ =
                view.ViewDirection.Subtract
                (
                    new XYZ(0, 0, 1)
                ).IsZeroLength();

                var x6_ =
                view.ViewDirection.Subtract
                (
                    new XYZ(0, 0, -1)
                ).IsZeroLength();
                if (x5_ || x6_)
                {
                    resetZ = true;
                }
            }
            #endregion
        }

        #endregion
    }
}
