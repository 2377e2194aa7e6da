/*
 * Finds where a dimension line crosses the geometry of Revit elements and collects the faces,
 * points and references a dimension can attach to. getFiGeometry reads an element's geometry and,
 * for each family instance, moves the line into symbol space through
 * FindIntersectionInGeometyInstance. It then looks up centre-line references through a chain of
 * lookups, and retries with FindIntersectionInGeometyElement when nothing is hit.
 * getFiGeometryEditedForCylindrical instead pairs the line's two end points with the symbol lines
 * nearest the first two intersection points and records them on a DimensionedElement. Results
 * leave through ref lists supplied by the caller, which are cleared or appended to as the methods
 * run; the remaining methods are point, face, normal and transform helpers plus test routines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BrinoNo.Geometry;
using BrinoNo.Geometry.DataClasses;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.UnitUtilities;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
    {
        #region Get Element Faces

        /// <summary>
        /// This is general geggomertry scanner: Every element has own geometry
        /// This is 'core' of dimention outcomming - of coruse this process use to 'walls'
        /// </summary>
        public void getFiGeometry(Element el, Autodesk.Revit.DB.Line oCurve, ref List<Face> faces
            , ref List<DimensionedElement> dimensionElements, ref PointAndReference pr)
        {
            // Geometry options are built fresh on every call, and the settings below decide which
            // objects and references the scan sees.
            Autodesk.Revit.DB.Options opt = _uiApp.Application.Create.NewGeometryOptions();

            // Non-visible objects are included and references are computed so that the faces and
            // lines found later carry a Reference a dimension can be attached to.
            opt.IncludeNonVisibleObjects = true;
            opt.ComputeReferences = true;

            // Use active view geometry if checkbox is checked, otherwise use detail level
            if (useActiveViewGeometry)
            {
                // Revit lets either a view or a detail level drive geometry extraction, not both,
                // which is why the two settings sit in separate branches.
                opt.View = _uiApp.ActiveUIDocument.Document.ActiveView; // Use the active view's geometry
            }
            else
            {
                opt.DetailLevel = ViewDetailLevel.Fine;
            }

            // Each top-level object is checked below: a Solid ends the scan and a GeometryInstance
            // is processed.
            GeometryElement geomElement = el.get_Geometry(opt);

            foreach (GeometryObject ob in geomElement)
            {
                Solid oSolid = ob as Solid;
                if (null != oSolid)
                {
                    // The method returns at the first top-level Solid, so instances listed after
                    // it are not processed and the ref arguments keep whatever earlier instances
                    // left in them.
                    return;
                }
                GeometryInstance geometryInstance = ob as GeometryInstance;
                if (geometryInstance != null)
                {
                    #region Geomtery instance datas

                    // t maps symbol coordinates to model coordinates; here it is passed only to
                    // the last centre-line lookup.
                    var t = geometryInstance.Transform;
                    GeometryElement oGeometryElement = geometryInstance.GetSymbolGeometry();
                    // The caller's face list is emptied for each instance, so after the loop it
                    // holds only the faces of the last instance processed.
                    faces.Clear();

                    // intersections is local: its points only decide whether the lookup below is
                    // retried and are not returned.
                    List<XYZ> intersections = new List<XYZ>();
                    // Points and faces come back in symbol coordinates, because the line is moved
                    // into the instance's symbol space before intersecting.
                    FindIntersectionInGeometyInstance(geometryInstance, oCurve, ref intersections, ref faces);

                    // The mode is looked up per category in dimensionModes; only CenterLine
                    // triggers the reference search below.
                    var eleEnm = getDimensionMode(dimensionModes, el.Category.Id);

                    #region Center Line
                    /// <summary>
                    /// Get Reference Lines in Project File - centerLine
                    /// This is only cases, when centerLine refference line, but object is type of floorFamily.
                    /// Method: Make flor family into metod that can work with family
                    /// </summary>
                    if (eleEnm == DimensionCreationMode.CenterLine)
                    {
                        Autodesk.Revit.DB.Reference reference = null;
                        Autodesk.Revit.DB.XYZ locationPoint = null;

                        // Four lookups are tried in order: GetCenterLines,
                        // GetCenterLinesInInstance, GetCenterLinesView and
                        // GetCenterLinesInInstanceView. Each runs only while the reference or the
                        // point is still null, and they share the same ref variables, so a later
                        // step sees what an earlier one left.
                        GetCenterLines(el, oCurve, ref reference, ref locationPoint);

                        //// if data not find, find with family
                        if (locationPoint == null || reference == null)
                            GetCenterLinesInInstance(oGeometryElement, el, oCurve, ref reference, ref locationPoint, t);

                        // pr is replaced after each step; if every lookup fails it ends up holding
                        // a null point and reference instead of what the caller passed in.
                        pr = new PointAndReference(locationPoint, reference);

                        if (pr != null)
                        {
                            // Either part missing counts as a failure and moves on to the
                            // view-based lookups.
                            if (pr.ReferenceAPI == null || pr.Point == null)
                            {
                                GetCenterLinesView(el, oCurve, ref reference, ref locationPoint);

                                pr = new PointAndReference(locationPoint, reference);

                                if (pr != null)
                                {
                                    if (pr.ReferenceAPI == null || pr.Point == null)
                                    {
                                        // Last step: the instance-and-view lookup also receives
                                        // the instance transform t.
                                        GetCenterLinesInInstanceView(el, oCurve, ref reference, ref locationPoint, t);
                                        pr = new PointAndReference(locationPoint, reference);
                                    }
                                }
                            }
                        }
                    }
                    #endregion Center Line

                    /// <summary>
                    /// Intersections usuali check if not found use detali
                    /// </summary>
                    if ((intersections.Count == 0) && (faces.Count == 0))
                    {
                        // Runs only when the instance pass found nothing: the symbol geometry is
                        // intersected with the line as passed in, with no transform and no
                        // planar-face filter. Both lists are filled in pairs, so they are empty
                        // together.
                        FindIntersectionInGeometyElement(oGeometryElement, oCurve, ref intersections, ref faces);
                    }
                    #endregion
                }

            }
        }

        #region TEST AREA - can be deleted
        /// <summary>
        /// Draws each Line of the given geometry as a model curve on a sketch plane through the
        /// active view's origin and normal to its view direction, showing where those lines lie.
        /// Creating model curves changes the document, so this has to run inside an open
        /// transaction.
        /// </summary>
        private void TEST_LINES_WITH_REFERENCES(GeometryElement oGeometryElement, Transform transform)
        {
            var actView = _uiApp.ActiveUIDocument.Document.ActiveView;
            var sketchPlane = actView.Origin;
            var normal = actView.ViewDirection;
            var modelPlane = BrinoNo.Geometry.PlaneUtils.NewPlane(_uiApp.Application.Create, normal, sketchPlane);
            var sPlane = BrinoNo.Geometry.PlaneUtils.NewSketchPlane(_uiApp.ActiveUIDocument.Document, modelPlane);

            // Only top-level Line objects are drawn; lines nested in instances or solids are not
            // reached.
            foreach (var qqq in oGeometryElement)
            {
                if (qqq is Line)
                {
                    var tLine = (Line)qqq;
                    _uiApp.ActiveUIDocument.Document.Create.NewModelCurve(tLine, sPlane);
                }
            }

            return;
        }
        #endregion TEST AREA

        /// <summary>
        /// Get diametr geometry
        /// </summary>
        public List<Autodesk.Revit.DB.Edge> getFiGeometryEditedForCylindrical(Element el, Autodesk.Revit.DB.Line oCurve
            , ref List<Face> faces, ref List<DimensionedElement> dimensionElements, ref PointAndReference pr)
        {
            // Geometry is always read from the active view here, unlike getFiGeometry, so that
            // view's detail level and visibility apply.
            Autodesk.Revit.DB.Options opt = _uiApp.Application.Create.NewGeometryOptions();

            opt.IncludeNonVisibleObjects = true;
            opt.ComputeReferences = true;
            opt.View = _uiApp.ActiveUIDocument.Document.ActiveView;

            GeometryElement geomElement = el.get_Geometry(opt);

            //https://forums.autodesk.com/t5/revit-api-forum/select-element-in-elementdefinitiongeometry/td-p/5569765
            //https://forums.autodesk.com/t5/revit-api-forum/element-geometry/m-p/1971374

            List<Autodesk.Revit.DB.Solid> solids = new List<Solid>();
            List<Autodesk.Revit.DB.Edge> tempEdgeList = new List<Edge>();

            // One DimensionedElement is created per call and shared by every geometry instance in
            // the loop. Each instance that qualifies adds two more point and reference pairs to it
            // and adds it to dimensionElements again.
            var dimElem = new DimensionedElement(el.Id, el.Category.Id);

            foreach (GeometryObject ob in geomElement)
            {
                /// Families - Instance -Solids
                GeometryInstance geom_instance = ob as GeometryInstance;
                if (geom_instance != null)
                {
                    var t = geom_instance.Transform;

                    var faces_list = new List<Face>();
                    var moc_Gemoetry = geom_instance.GetInstanceGeometry();

                    // testlines
                    var oCurveP1 = CurveUtils.GetEndPoint(oCurve, 0);
                    var oCurveP2 = CurveUtils.GetEndPoint(oCurve, 1);

                    var testCurvP1 = t.OfPoint(oCurveP1);
                    var testCurvP2 = t.OfPoint(oCurveP2);
                    var testCurve = LineUtils.NewLineBound(testCurvP1, testCurvP2);

                    // As in getFiGeometry, the caller's face list is emptied per instance; faces
                    // found here go into the local faces_list instead.
                    faces.Clear();

                    // Intersections come from IntersectionUtils.FindIntersectionsMethod on the
                    // whole element and the unchanged line, and are recomputed for every instance.
                    List<XYZ> intersections = IntersectionUtils.FindIntersectionsMethod(oCurve, el, ref faces_list, _uiApp);

                    var view = _uiApp.ActiveUIDocument.Document.ActiveView;

                    // The symbol geometry replaces the instance geometry read above; its lines are
                    // the candidates for dimension references.
                    moc_Gemoetry = geom_instance.GetSymbolGeometry();

                    // Starting at MaxValue lets the first line seen become the nearest one for
                    // each point.
                    var distance = double.MaxValue;
                    var distance2 = double.MaxValue;

                    Line temp_1 = null;
                    Line temp_2 = null;

                    // For each of the first two intersection points, this keeps the symbol line
                    // closest to it. At least two intersection points are needed here; with
                    // fewer, this instance is skipped.
                    if (intersections.Count < 2)
                        continue;
                    // Example: with symbol lines at distances 0.5 and 0.1 from the first
                    // intersection point, the second line wins for that point. Each point keeps
                    // its own nearest line, and both may end up as the same line. Ties keep the
                    // earlier line because the comparison is strict.
                    foreach (var ggeom in moc_Gemoetry)
                    {
                        if (ggeom is Line)
                        {
                            var ggeomLine = (ggeom as Line);
                            if (ggeomLine.Distance(intersections[0]) < distance)
                            {
                                distance = ggeomLine.Distance(intersections[0]);
                                temp_1 = ggeomLine;
                            }


                            if (ggeomLine.Distance(intersections[1]) < distance2)
                            {
                                distance2 = ggeomLine.Distance(intersections[1]);
                                temp_2 = ggeomLine;
                            }
                        }
                    }

                    // Both nearest lines must exist; a symbol without Line objects leaves them
                    // null and adds nothing for this instance.
                    if ((temp_1 != null) && (temp_2 != null))
                    {
                        // The two lines' references are attached to the dimension line's start and
                        // end points, not to the intersection points used to choose them.
                        dimElem.AddPointAndReference(CurveUtils.GetEndPoint(oCurve, 0), temp_1.Reference);
                        dimElem.AddPointAndReference(CurveUtils.GetEndPoint(oCurve, 1), temp_2.Reference);

                        dimensionElements.Add(dimElem);
                    }
                }
            }

            return tempEdgeList;
        }

        #region TEst Veridication - not in use
        public bool testGeometryTransformations(GeometryElement oGeometryElement,
                        Autodesk.Revit.DB.Line oCurve, List<XYZ> intersections, Transform t,
                        ref List<Face> faces, ref List<Face> instanceFaces)
        {

            // Matches faces of oGeometryElement against instanceFaces[0] and [1], where a face
            // qualifies when its area is within 0.0001 of the target's. A matching planar face
            // whose normal, rotated by t, almost equals the target's normal goes into faces. A
            // matching cylindrical face returns true at once. With fewer than two instanceFaces
            // nothing matches and the result is false.
            if (oGeometryElement != null)
            {
                foreach (GeometryObject gObject in oGeometryElement)
                {
                    if (gObject is Solid)
                    {
                        Solid solid = (Solid)gObject;

                        if (solid.Faces != null)
                        {
                            FaceArrayIterator oFaceArrayIterator = solid.Faces.ForwardIterator();
                            while (oFaceArrayIterator.MoveNext())
                            {
                                if (oFaceArrayIterator.Current is Face)
                                {
                                    Face oFace = (Face)oFaceArrayIterator.Current;

                                    // Both targets are indexed directly, so the area checks need
                                    // at least two entries.
                                    if (instanceFaces.Count >= 2)
                                    {
                                        if (Math.Abs(oFace.Area - instanceFaces[0].Area) < .0001)
                                        {
                                            XYZ v0 = null;

                                            if (instanceFaces[0] is PlanarFace)
                                            {
                                                XYZ temp00 = (instanceFaces[0] as PlanarFace).FaceNormal;

                                                if ((oFace is PlanarFace))
                                                {
                                                    var temp2 = (oFace as PlanarFace).FaceNormal;
                                                    // OfVector applies only the rotation part of t,
                                                    // which suits a normal: adding the translation would
                                                    // change a direction.
                                                    temp2 = t.OfVector(temp2);
                                                    if (temp2.IsAlmostEqualTo(temp00))
                                                    {
                                                        faces.Add(oFace);
                                                        // continue moves on to the next face and skips the
                                                        // second target's checks, so a face is added at most
                                                        // once.
                                                        continue;
                                                    }
                                                }
                                            }

                                            v0 = getFirstEdgeFormFace(oFace);

                                            if (oFace is CylindricalFace)
                                            {
                                                return true;
                                            }
                                        }

                                        if (Math.Abs(oFace.Area - instanceFaces[1].Area) < .0001)
                                        {
                                            #region Plane version - OK

                                            if (instanceFaces[1] is PlanarFace)
                                            {
                                                XYZ P11 = (instanceFaces[1] as PlanarFace).FaceNormal;

                                                if (oFace is PlanarFace)
                                                {
                                                    var face2 = (oFace as PlanarFace).FaceNormal;
                                                    face2 = t.OfVector(face2);
                                                    if (face2.IsAlmostEqualTo(P11))
                                                    {
                                                        faces.Add(oFace);
                                                        continue;
                                                    }
                                                }
                                            }
                                            #endregion

                                            if (oFace is CylindricalFace)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Apply transformation in Point
        /// </summary>
        public static XYZ TransformPoint(XYZ point, Transform transform)
        {
            // Extract rotation (3x3 matrix) and translation (Vector3)
            double x = point.X;
            double y = point.Y;
            double z = point.Z;

            // Step-by-step transformation matrix multiplication
            // t = [r00, r01, r02 | tx]
            //     [r10, r11, r12 | ty]
            //     [r20, r21, r22 | tz]
            //     [0,    0,     0 |  1]

            XYZ basisX = transform.get_Basis(0); // First column of rotation matrix
            XYZ basisY = transform.get_Basis(1); // Second column of rotation matrix
            XYZ basisZ = transform.get_Basis(2); // Third column of rotation matrix
            XYZ origin = transform.Origin;      // Translation vector

            // V = [X, Y, Z, 1]
            double transformedX = x * basisX.X + y * basisY.X + z * basisZ.X + origin.X;
            double transformedY = x * basisX.Y + y * basisY.Y + z * basisZ.Y + origin.Y;
            double transformedZ = x * basisX.Z + y * basisY.Z + z * basisZ.Z + origin.Z;

            transformedX = x * basisX.X + y * basisY.X + z * basisZ.X;
            transformedY = x * basisX.Y + y * basisY.Y + z * basisZ.Y;
            transformedZ = x * basisX.Z + y * basisY.Z + z * basisZ.Z;

            // Create and return the transformed XYZ point
            return new XYZ(transformedX, transformedY, transformedZ);
        }

        /// <summary>
        /// Both faces must be PlanarFace, since their normals are read without a null check. It
        /// returns true when some component of the first normal is within 0.0001 of zero and some
        /// component of the second normal is within 0.0001 of that component. For example, (0,0,1)
        /// against (1,0,0) returns true through the X against Y check.
        /// </summary>
        private bool IsTwoFacesEqual(Face face, Face oFace, Transform t)
        {
            var el = face as PlanarFace;
            var el2 = oFace as PlanarFace;

            var P0 = el.FaceNormal;
            var P1 = el2.FaceNormal;

            var t0 = Math.Abs(P0.X - P1.X) < 0.0001;
            var t1 = Math.Abs(P0.X - P1.Y) < 0.0001;
            var t2 = Math.Abs(P0.X - P1.Z) < 0.0001;

            var t3 = Math.Abs(P0.Y - P1.X) < 0.0001;
            var t4 = Math.Abs(P0.Y - P1.Y) < 0.0001;
            var t5 = Math.Abs(P0.Y - P1.Z) < 0.0001;

            var t6 = Math.Abs(P0.Z - P1.X) < 0.0001;
            var t7 = Math.Abs(P0.Z - P1.Y) < 0.0001;
            var t8 = Math.Abs(P0.Z - P1.Z) < 0.0001;

            if (t0 && Math.Abs(P0.X) < 0.0001)
            {
                return true;
            }
            if (t1 && Math.Abs(P0.X) < 0.0001)
            {
                return true;
            }
            if (t2 && Math.Abs(P0.X) < 0.0001)
            {
                return true;
            }

            if (t3 && Math.Abs(P0.Y) < 0.0001)
            {
                return true;
            }
            if (t4 && Math.Abs(P0.Y) < 0.0001)
            {
                return true;
            }
            if (t5 && Math.Abs(P0.Y) < 0.0001)
            {
                return true;
            }

            if (t6 && Math.Abs(P0.Z) < 0.0001)
            {
                return true;
            }
            if (t7 && Math.Abs(P0.Z) < 0.0001)
            {
                return true;
            }
            if (t8 && Math.Abs(P0.Z) < 0.0001)
            {
                return true;
            }
            return false;
        }

        public XYZ getFirstEdgeFormFace(Face oFace)
        {
            // Walks the edge loops in order and returns the first point of the first edge whose
            // tessellation yields any points; a face with no edges gives null.
            var tempFaceEdges = oFace.EdgeLoops;

            foreach (EdgeArray item in tempFaceEdges)
            {
                foreach (var edg in item)
                {
                    var ednT = (edg as Autodesk.Revit.DB.Edge);
                    IList<XYZ> ii = ednT.Tessellate();

                    if (ii.Count > 0)
                    {
                        return ii.First();
                    }
                }
            }

            return null;
        }

        #endregion

        #region Solid Instance test

        //TEST USE
        public void testGeometryTransformationsInstance(GeometryElement oGeometryElement, Autodesk.Revit.DB.Line oCurve,
                                            ref List<Face> iFaces)
        {
            // Adds to iFaces each face of each top-level solid that Face.Intersect reports as
            // overlapping the line. The line and the geometry must share one coordinate system,
            // and iFaces is appended to, not cleared.
            if (oGeometryElement != null)
            {
                foreach (var gObject in oGeometryElement)
                {
                    if (gObject is Solid)
                    {
                        var solid = (Solid)gObject;

                        if (solid.Faces != null)
                        {
                            var oFaceArrayIterator = solid.Faces.ForwardIterator();
                            while (oFaceArrayIterator.MoveNext())
                            {
                                if (oFaceArrayIterator.Current is Face)
                                {
                                    var oFace = (Face)oFaceArrayIterator.Current;
                                    IntersectionResultArray results01;
                                    var result = oFace.Intersect(oCurve, out results01);

                                    if (result == SetComparisonResult.Overlap)
                                    {
                                        iFaces.Add(oFace);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Intersections

        public void FindIntersectionInGeometyInstance(GeometryInstance oGeoInstance, Line oCurve, ref List<XYZ> intersections, ref List<Face> faces)
        {
            // Reading the symbol geometry together with the instance transform lets the line be
            // moved into the same coordinates as that geometry.
            var oGeometryElement = oGeoInstance.GetSymbolGeometry();
            var transform = oGeoInstance.Transform;

            #region Inverse - zasad instance

            // The line's end points are mapped through the inverse transform, so intersecting
            // happens in symbol space and the resulting points and faces stay there. Reassigning
            // oCurve changes only this method's copy; the caller's line is unchanged.
            oCurve = LineUtils.NewLineBound(transform.Inverse.OfPoint(CurveUtils.GetEndPoint(oCurve, 0)), transform.Inverse.OfPoint(CurveUtils.GetEndPoint(oCurve, 1)));
            // This unit direction of the moved line is compared with planar face normals below.
            var lineDirection = (CurveUtils.GetEndPoint(oCurve, 1) - CurveUtils.GetEndPoint(oCurve, 0)).Normalize();
            #endregion

            if (oGeometryElement != null)
            {
                foreach (var gObject in oGeometryElement)
                {
                    if (gObject is Solid)
                    {
                        var solid = (Solid)gObject;

                        if (solid.Faces != null)
                        {
                            var oFaceArrayIterator = solid.Faces.ForwardIterator();
                            while (oFaceArrayIterator.MoveNext())
                            {
                                if (oFaceArrayIterator.Current is Face)
                                {
                                    var oFace = (Face)oFaceArrayIterator.Current;
                                    IntersectionResultArray results01 = null;
                                    // Overlap means the face and line meet; results01 then lists
                                    // the points, and a line can meet a curved face more than
                                    // once.
                                    var result = oFace.Intersect(oCurve, out results01);

                                    if (result == SetComparisonResult.Overlap)
                                    {
                                        var resultsEnumerator = results01.GetEnumerator();
                                        while (resultsEnumerator.MoveNext())
                                        {
                                            if (resultsEnumerator.Current is IntersectionResult)
                                            {
                                                IntersectionResult iResult = (IntersectionResult)resultsEnumerator.Current;
                                                if (iResult.XYZPoint != null)
                                                {
                                                    var temp = iResult.XYZPoint;
                                                    // A planar face is kept only when its normal is
                                                    // parallel or opposite to the line, that is, when
                                                    // the face is square to it. For a line along
                                                    // (1,0,0), a face with normal (-1,0,0) is kept and
                                                    // one with normal (0,0,1) is dropped. Faces of other
                                                    // types are kept whenever they are hit.
                                                    if (oFace is PlanarFace)
                                                    {
                                                        var temPlaneFace = oFace as PlanarFace;
                                                        if (temPlaneFace.FaceNormal.IsAlmostEqualTo(lineDirection) ||
                                                            temPlaneFace.FaceNormal.IsAlmostEqualTo(lineDirection.Negate()))
                                                        {
                                                            // Each point is added together with its face, so
                                                            // index i in both lists refers to the same hit; a
                                                            // face hit twice appears twice.
                                                            intersections.Add(temp);
                                                            faces.Add(oFace);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        intersections.Add(temp);
                                                        faces.Add(oFace);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }// if...
                            }// while...
                        }// if...
                    }// if...
                }// for...
            }// if...
        }

        public void FindIntersectionInGeometyElement(GeometryElement oGeometryElement, Autodesk.Revit.DB.Line oCurve, ref List<XYZ> intersections, ref List<Face> faces)
        {
            var lineDirection = (CurveUtils.GetEndPoint(oCurve, 1) - CurveUtils.GetEndPoint(oCurve, 0)).Normalize();
            // The line is used as given, with no transform, so it must already share the
            // geometry's coordinates.
            if (oGeometryElement != null)
            {
                foreach (var gObject in oGeometryElement)
                {
                    if (gObject is Solid)
                    {
                        var solid = (Solid)gObject;

                        if (solid.Faces != null)
                        {
                            var oFaceArrayIterator = solid.Faces.ForwardIterator();
                            while (oFaceArrayIterator.MoveNext())
                            {
                                if (oFaceArrayIterator.Current is Face)
                                {
                                    var oFace = (Face)oFaceArrayIterator.Current;
                                    IntersectionResultArray results01 = null;
                                    var result = oFace.Intersect(oCurve, out results01);


                                    if (result == SetComparisonResult.Overlap)
                                    {
                                        var resultsEnumerator = results01.GetEnumerator();
                                        while (resultsEnumerator.MoveNext())
                                        {
                                            if (resultsEnumerator.Current is IntersectionResult)
                                            {
                                                var iResult = (IntersectionResult)resultsEnumerator.Current;
                                                if (iResult.XYZPoint != null)
                                                {
                                                    // Unlike the instance version there is no normal
                                                    // filter: every face the line meets is recorded,
                                                    // paired by index with its point.
                                                    intersections.Add(iResult.XYZPoint);
                                                    faces.Add(oFace);
                                                }
                                            }
                                        }
                                    }
                                }// if...
                            }// while...
                        }// if...
                    }// if...
                }// for...
            }// if...
        }
        #endregion


        #region Geometrja linije, solo Splini, i sl...
        /// <summary>
        /// Get group of elements and return points data
        /// </summary>
        public List<Autodesk.Revit.DB.Point> getSplineGeometryPoints(Element el)
        {
            Autodesk.Revit.DB.Options opt = _uiApp.Application.Create.NewGeometryOptions();

            opt.IncludeNonVisibleObjects = true;
            // Geometry is read as it appears in the active view.
            opt.View = _uiApp.ActiveUIDocument.Document.ActiveView;

            opt.ComputeReferences = true;

            GeometryElement geomElement = el.get_Geometry(opt);

            //https://forums.autodesk.com/t5/revit-api-forum/select-element-in-elementdefinitiongeometry/td-p/5569765
            //https://forums.autodesk.com/t5/revit-api-forum/element-geometry/m-p/1971374

            List<Autodesk.Revit.DB.Point> tempPointsList = new List<Autodesk.Revit.DB.Point>();

            // Only top-level Point objects are collected; points nested inside a GeometryInstance
            // are not reached, and an element without any top-level points gives an empty list.
            foreach (GeometryObject ob in geomElement)
            {
                Autodesk.Revit.DB.Point geom_Points = ob as Autodesk.Revit.DB.Point;
                if (geom_Points != null)
                {
                    tempPointsList.Add(geom_Points);
                }
            }

            return tempPointsList;
        }
        #endregion

        /// <summary>
        /// Append data of Selected user Elemens to list
        /// </summary>
        private void AppendDimensionedElementsToList(List<DimensionedElement> dimensionElements, List<DimensionedElement> temp)
        {
            // Entries are appended in their order with no duplicate check, after whatever
            // dimensionElements already holds.
            foreach (var tt in temp)
            {
                dimensionElements.Add(tt);
            }
        }
        #endregion

    }
}
