/*
 * Collects the elements that a smart-dimension line crosses, and manages the per-category settings
 * grid and saved dimension presets. Grid and level intersection reads the shared fields
 * _startPoint and _endPoint, so a picking method that sets them must run first; each hit becomes a
 * DimensionedElement, holding a point and a reference, appended to the caller's list. Family
 * elements with cylindrical faces get either edge references or a center-line reference, chosen by
 * their category's entry in dimensionModes. Grid rows in dgData are keyed by category id in column
 * 0, and column 2 decides whether columns 3 to 5 can be edited. Presets are DataTables inside a
 * persisted DataSetSerializationInfo that the Save and Delete buttons rewrite.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Transform = Autodesk.Revit.DB.Transform;
using XYZ = Autodesk.Revit.DB.XYZ;
using Autodesk.Revit.DB;
using BrinoNo.Utilities;
using BrinoNo.Revit.Extentions;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.ElementUtils.SelectionFilter;
using Line = Autodesk.Revit.DB.Line;
using View = Autodesk.Revit.DB.View;
using Plane = Autodesk.Revit.DB.Plane;
using BrinoNo.Geometry;
using Autodesk.Revit.DB.Architecture;
using BrinoNo.Geometry.DataClasses;
using BrinoNo.Revit.SmartDimensions;
using BrinoNo.Revit.UnitUtilities;
using Ac.Mui;
using Ac.AppApi;
using Autodesk.Revit.Attributes;
namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// intersections and faces are parallel lists, where intersections[i] is the hit point on
        /// faces[i]. Because intersections is passed by ref, the caller's variable ends up pointing
        /// at the filtered list. faces is not, so the caller keeps the original list object, minus
        /// any duplicates removed below.
        /// </summary>
        private void findGeometryReferencesFromEdges(Element el, ref List<DimensionedElement> dimensionElements, ref List<XYZ> intersections, List<Face> faces, Line myLine) {
            // Removes near-equal points and their faces in place, so the caller's faces list is
            // shortened as well.
            CheckForDuplicates(ref intersections, ref faces);
            List<Face> newFaces = new List<Face>();
            List<XYZ> newIntersections = new List<XYZ>();
            // Keeps only cylindrical faces, copying each one's matching point so that both lists
            // stay index-aligned.
            for (int i = 0; i < faces.Count; i++) {
                if (faces[i] is CylindricalFace) {
                    newFaces.Add(faces[i]);
                    newIntersections.Add(intersections[i]);
                }
            }
            faces = newFaces;
            intersections = newIntersections;
            // With fewer than two cylindrical faces, nothing is added for this element.
            if (faces.Count >= 2) {
                // el must have a LocationCurve, since its curve length is the target that edge
                // lengths are matched against.
                LocationCurve currLoc = el.Location as LocationCurve;
                List<Edge> finalEdges = new List<Edge>();
                EdgeArrayArray faceedgearray1 = faces[0].EdgeLoops;
                // On the first face, each edge loop contributes at most its first edge whose
                // length matches the location curve within IsDoublesEqual's tolerance; the break
                // only leaves the inner loop.
                foreach (EdgeArray loop in faceedgearray1) {
                    foreach (Edge edge in loop) {
                        if (IsDoublesEqual(edge.ApproximateLength, currLoc.Curve.ApproximateLength)) {
                            finalEdges.Add(edge);
                            break;
                        }
                    }
                }
                EdgeArrayArray faceedgearray2 = faces[1].EdgeLoops;
                bool found2 = false;
                // On the second face, the first matching edge is skipped and the next match is
                // taken. found2 is never reset, so once it is set, the first match in any later
                // loop is also added. Example: loop A matches e1 and e2, so e2 is added; loop B
                // then matches e3, so e3 is added.
                foreach (EdgeArray loop in faceedgearray2) {
                    foreach (Edge edge in loop) {
                        if (IsDoublesEqual(edge.ApproximateLength, currLoc.Curve.ApproximateLength)) {
                            if (!found2) {
                                found2 = true;
                            } else {
                                finalEdges.Add(edge);
                                break;
                            }
                        }
                    }
                }
                PointAndReference centerRef = null;
                // GetCenterLines fills centerRef, which stays null when no center reference is
                // found.
                GetCenterLines(el, myLine, ref centerRef);
                DimensionedElement temp = new DimensionedElement(el.Id, el.Category.Id);
                DimensionCreationMode currMode = getDimensionMode(dimensionModes, el.Category.Id);
                // In CenterLine mode, only the center reference is used, and only if its reference
                // and point are both present. Otherwise the element is still added, with no
                // points.
                if (currMode == DimensionCreationMode.CenterLine) {
                    if (centerRef != null && centerRef.ReferenceAPI != null && centerRef.Point != null) {
                        temp.AddPointAndReference(centerRef.Point, centerRef.ReferenceAPI, null);
                    }
                } else {
                    // Any other mode pairs the first two kept points with the first two collected
                    // edges, so finalEdges needs at least two entries here.
                    temp.AddPointAndReference(intersections[0], finalEdges[0].Reference, null);
                    temp.AddPointAndReference(intersections[1], finalEdges[1].Reference, null);
                }
                dimensionElements.Add(temp);
            }
        }

        /// <summary>
        /// Finds the first pair i &lt; j whose points are almost equal, removes index j from both
        /// lists, and recurses until no pair is left. Example: points A, B, A' with A' close to A
        /// leaves A, B, so the earlier occurrence is always kept. faces must be at least as long as
        /// intersections.
        /// </summary>
        private void CheckForDuplicates(ref List<XYZ> intersections, ref List<Face> faces) {
            int idx = -1;
            for (int i = 0; i < intersections.Count; i++) {
                for (int j = i + 1; j < intersections.Count; j++) {
                    if (intersections[i].IsAlmostEqualTo(intersections[j])) {
                        idx = j;
                        break;
                    }
                }
                if (idx != -1) break;
            }
            if (idx != -1) {
                intersections.RemoveAt(idx);
                faces.RemoveAt(idx);
                CheckForDuplicates(ref intersections, ref faces);
            }
        }

        /// <summary>
        /// Unlike the two-face matching above, every edge in every loop whose length is within
        /// tolerance of p is collected, with no per-loop limit.
        /// </summary>
        private List<Edge> CollectEdgesFromFaces(List<Face> faces, double p) {
            List<Edge> finalEdges = new List<Edge>();
            foreach (Face face in faces) {
                foreach (EdgeArray loop in face.EdgeLoops) {
                    foreach (Edge edge in loop) {
                        if (IsDoublesEqual(edge.ApproximateLength, p)) {
                            finalEdges.Add(edge);
                        }
                    }
                }
            }
            return finalEdges;
        }

        private bool IsDoublesEqual(double p, double p2) {
            // Custom double comparison with tolerance
            double tolerance = 0.0001;
            // The test is strict. Example: 10.00005 vs 10.0 counts as equal, while 10.0002 vs 10.0
            // does not.
            return Math.Abs(p - p2) < tolerance;
        }

        /// <summary>
        /// The myLine argument is overwritten below, so the intersection is driven by _startPoint
        /// and _endPoint, not by the curve passed in.
        /// </summary>
        public void getGridsInLine(Curve myLine, ref List<DimensionedElement> dimensionElements) {
            try {
                FilteredElementCollector col = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
                IList<Element> allGrids = col.OfCategory(BuiltInCategory.OST_Grids).ToElements();
                // Only grids visible in the active view are considered.
                allGrids = IsElementVisibleInView(_uiApp.ActiveUIDocument.Document, _uiApp.ActiveUIDocument.Document.ActiveView, allGrids);
                foreach (Element gridElem in allGrids) {
                    // Any exception while handling one grid skips that grid; the outer try
                    // swallows collector failures, leaving the list unchanged.
                    try {
                        if (gridElem is Autodesk.Revit.DB.Grid) {
                            Autodesk.Revit.DB.Grid grid = (Autodesk.Revit.DB.Grid)gridElem;
                            Curve curve = grid.Curve;
                            // Curved grids add no entry to dimensionElements.
                            if (grid.IsCurved) {
                                Arc a = curve as Arc;
                            } else {
                                Options opt = new Options();
                                opt.ComputeReferences = true;
                                opt.IncludeNonVisibleObjects = true;
                                opt.View = _uiApp.ActiveUIDocument.Document.ActiveView;
                                GeometryElement tmp = GeometryObjectUtils.GetGeometryElement(grid, opt, true, false, ViewDetailLevel.Fine, null);
                                Autodesk.Revit.DB.Line gridline = GeometryObjectUtils.GetFirstLineWithreference(tmp);
                                // The dimension references the grid element itself.
                                Reference gridReference = new Reference(grid);
                                Line l = curve as Line;
                                XYZ gridFirst = CurveUtils.GetEndPoint(l, 0);
                                XYZ gridSecond = CurveUtils.GetEndPoint(l, 1);
                                // gridLine keeps the grid's XY endpoints but takes Z from the
                                // picked start and end points; it is used only for the IsUpright
                                // test.
                                XYZ gridSt = new XYZ(gridFirst.X, gridFirst.Y, _startPoint.Z);
                                XYZ gridEn = new XYZ(gridSecond.X, gridSecond.Y, _endPoint.Z);
                                Line gridLine = LineUtils.NewLineBound(gridSt, gridEn);
                                myLine = LineUtils.NewLineBound(_startPoint, _endPoint);
                                Line real = LineUtils.NewLineBound(_startPoint, _endPoint);
                                XYZ p1 = CurveUtils.GetEndPoint(myLine, 0);
                                XYZ p2 = CurveUtils.GetEndPoint(myLine, 1);
                                // Both ends are dropped to Z = 0 before the intersection is
                                // computed against the grid curve.
                                XYZ pp1 = new XYZ(p1.X, p1.Y, 0);
                                XYZ pp2 = new XYZ(p2.X, p2.Y, 0);
                                Line myFlatLine = LineUtils.NewLineBound(pp1, pp2);
                                // Yields the first intersection point, or null when the curves do
                                // not meet.
                                XYZ intersectionPoint = FindLineIntersectionWithLine(myFlatLine, l);
                                if (intersectionPoint != null) {
                                    // A grid is dimensioned only when IsUpright accepts the picked
                                    // line against the grid line.
                                    if (IsUpright(real, gridLine)) {
                                        DimensionedElement temp = new DimensionedElement(gridElem.Id, gridElem.Category.Id);
                                        // After FixEndPointInSectionView adjusts the point, its Z
                                        // is reset to the start point's Z, so every grid point
                                        // sits at the picked height.
                                        intersectionPoint = FixEndPointInSectionView(_startPoint, intersectionPoint);
                                        intersectionPoint = new XYZ(intersectionPoint.X, intersectionPoint.Y, p1.Z);
                                        temp.AddPointAndReference(intersectionPoint, gridReference, null);
                                        dimensionElements.Add(temp);
                                    } else {
                                    }
                                }
                            }
                        }
                    } catch (Exception) {
                    }
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Each level is a horizontal plane at its ProjectElevation, intersected with the 3D line
        /// from _startPoint to _endPoint.
        /// </summary>
        public void GetLevelsInLine(Curve myLine, ref List<DimensionedElement> dimensionElements) {
            try {
                FilteredElementCollector col = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
                // WhereElementIsNotElementType limits the collector to level instances.
                IList<Element> allLevels = col.OfCategory(BuiltInCategory.OST_Levels).WhereElementIsNotElementType().ToElements();
                allLevels = IsElementVisibleInView(_uiApp.ActiveUIDocument.Document, _uiApp.ActiveUIDocument.Document.ActiveView, allLevels);
                foreach (Element levelElement in allLevels) {
                    try {
                        if (levelElement is Autodesk.Revit.DB.Level) {
                            Autodesk.Revit.DB.Level level = (Autodesk.Revit.DB.Level)levelElement;
                            Plane levelPlane = PlaneUtils.NewPlane(XYZ.BasisZ, new XYZ(0, 0, level.ProjectElevation));
                            Line myFlatLine = LineUtils.NewLineBound(_startPoint, _endPoint);
                            XYZ myFlatLineDirection = VectorUtils.GetVectorOfCurve(myFlatLine);
                            XYZ fp1 = CurveUtils.GetEndPoint(myLine, 0);
                            XYZ myflatLinePoint1 = new XYZ(_startPoint.X, _startPoint.Y, 0);
                            XYZ myflatLinePoint2 = new XYZ(_endPoint.X, _endPoint.Y, 0);
                            Line flatImaginaryLine = LineUtils.NewLineBound(myflatLinePoint1, myflatLinePoint2);
                            // A null result means that this level's plane is not hit, and the
                            // level is skipped.
                            XYZ intersectionPoint = IntersectionUtils.LinePlaneIntersectionRealNotProjection(levelPlane, myFlatLine);
                            if (intersectionPoint != null) {
                                DimensionedElement temp = new DimensionedElement(levelElement.Id, levelElement.Category.Id);
                                intersectionPoint = FixEndPointInSectionView(_startPoint, intersectionPoint);
                                // The dimension uses the level's plane reference, with the point
                                // adjusted for section views.
                                temp.AddPointAndReference(intersectionPoint, level.GetPlaneReference(), null);
                                dimensionElements.Add(temp);
                            }
                        }
                    } catch (Exception) {
                    }
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// The comparison result of Intersect is ignored; res stays null when nothing is reported,
        /// and then null is returned.
        /// </summary>
        public XYZ FindLineIntersectionWithLine(Curve myline, Curve line) {
            IntersectionResultArray res = null;
            myline.Intersect(line, out res);
            XYZ result = null;
            if (res != null) {
                foreach (IntersectionResult subres in res) {
                    // Only the first result that carries a point is used, even when the curves
                    // meet more than once.
                    if (subres.XYZPoint != null) return subres.XYZPoint;
                }
            }
            return result;
        }

        /// <summary>
        /// Linear scan of the dictionary, comparing each key to catId with ==; a category with no
        /// entry yields DimensionCreationMode.None.
        /// </summary>
        private DimensionCreationMode getDimensionMode(Dictionary<ElementId, DimensionCreationMode> dimInfo, ElementId catId) {
            foreach (KeyValuePair<ElementId, DimensionCreationMode> kvp in dimInfo) {
                if (kvp.Key == catId)
                    return kvp.Value;
            }
            return DimensionCreationMode.None;
        }

        private void SetStatistics() {
            if (_maxCount > 0) {
            } else {
            }
        }

        /// <summary>
        /// For rows whose column 0 holds one of the listed ids, column 5 is cleared and locked.
        /// Rows whose column 0 value cannot be cast to int are skipped.
        /// </summary>
        private void DisableCenterlines() {
            List<int> orderedIds = new List<int> { -2000100, -2001330, -2000032 };
            DataView view = (DataView)dgData.DataSource;
            DataTable dt = view.Table;
            foreach (DataGridViewRow row in dgData.Rows) {
                int cellId = 0;
                try {
                    cellId = (int)dgData[0, row.Index].Value;
                } catch (Exception) {
                    continue;
                }
                if (orderedIds.Contains(cellId)) {
                    dgData[5, row.Index].ReadOnly = true;
                    dgData[5, row.Index].Value = false;
                }
            }
        }

        /// <summary>
        /// Appends one (id, name) row per listed category, in the fixed order shown. dt must
        /// already have two columns that accept these values, and each listed category must resolve
        /// in the document for category.Id to be read.
        /// </summary>
        public static void FillCategories(Document oDocument, DataTable dt) {
            Categories categories = oDocument.Settings.Categories;
            Category category = null;
            category = categories[BuiltInCategory.OST_DuctTerminal];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[(BuiltInCategory)(-2005301)];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_CableTrayFitting];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_Casework];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_Columns];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_CommunicationDevices];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_ConduitFitting];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_DataDevices];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_Doors];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_DuctAccessory];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_DuctFitting];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_ElectricalEquipment];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_ElectricalFixtures];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_Entourage];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_FireAlarmDevices];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_Furniture];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_FurnitureSystems];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_GenericModel];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_LightingDevices];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_LightingFixtures];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_Mass];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_MechanicalEquipment];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_NurseCallDevices];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_Parking];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_PipeAccessory];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_PipeFitting];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_Planting];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_PlumbingFixtures];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_SecurityDevices];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_Site];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_SpecialityEquipment];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_Sprinklers];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_StructuralColumns];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_StructConnections];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_StructuralFoundation];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_Floors];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_StructuralFraming];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_StructuralStiffener];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_TelephoneDevices];
            dt.Rows.Add(category.Id, category.Name);
            category = categories[BuiltInCategory.OST_Windows];
            dt.Rows.Add(category.Id, category.Name);
        }

        /// <summary>
        /// Sets _startPoint, globalSelectedPoint and oneOfMultipleWall, but not _endPoint.
        /// </summary>
        public void getPointAndLastElement(List<int> categoryIdFilter) {
            // PickPoint picks on the active work plane, so a work plane is assigned before the
            // pick.
            CreateAndAssignNewWorkplane();
            string messagePickStartPoint = Ac.Mui.Localization.GetString("messagePickStartPoint");
            _startPoint = _uiApp.ActiveUIDocument.Selection.PickPoint(ObjectSnapTypes.None, messagePickStartPoint);
            CurveDrivenElementsFilter seloFilter = new CurveDrivenElementsFilter();
            string messagePickLineBasedElement = Ac.Mui.Localization.GetString("messagePickLineBasedElement");
            // The element pick is limited by CurveDrivenElementsFilter, and the pick's GlobalPoint
            // is kept along with the element.
            Autodesk.Revit.DB.Reference reference = _uiApp.ActiveUIDocument.Selection.PickObject(
                ObjectType.Element, seloFilter, messagePickLineBasedElement);
            globalSelectedPoint = reference.GlobalPoint;
            oneOfMultipleWall = GetElementFromReference(reference, _uiApp.ActiveUIDocument.Document);
        }

        /// <summary>
        /// Joins category names in list order with ", ". Example: ids for A and B give "A, B", and
        /// an empty list gives an empty string.
        /// </summary>
        private string GetStringCategories(List<int> categoryIdFilter) {
            string result = string.Empty;
            Categories categories = _uiApp.ActiveUIDocument.Document.Settings.Categories;
            Category c = null;
            bool first = true;
            // Each id is cast to BuiltInCategory, so it must name a category present in the
            // document.
            foreach (int catId in categoryIdFilter) {
                c = categories[(BuiltInCategory)catId];
                if (first) {
                    result += c.Name;
                    first = false;
                } else {
                    result += ", " + c.Name;
                }
            }
            return result;
        }

        /// <summary>
        /// Clears the caller's list and leaves it holding the single listed id, which the selection
        /// filter then uses.
        /// </summary>
        public void GetPointAndLastElementWallDimensioning(List<int> categoryIdFilter) {
            categoryIdFilter.Clear();
            categoryIdFilter.Add(-2000011);
            DimensionSelectionFilter selofilter = new DimensionSelectionFilter();
            selofilter.setFilterCategories(categoryIdFilter);
            string guiMessageWallSelect = Ac.Mui.Localization.GetString("messagePickWall");
            Autodesk.Revit.DB.Reference reference = _uiApp.ActiveUIDocument.Selection.PickObject(
                ObjectType.Element, selofilter, guiMessageWallSelect);
            globalSelectedPoint = reference.GlobalPoint;
            oneOfMultipleWall = GetElementFromReference(reference, _uiApp.ActiveUIDocument.Document);
            // The wall's location curve must be a Line; its two endpoints become _startPoint and
            // _endPoint for the intersection methods.
            LocationCurve wallLocationCurve = oneOfMultipleWall.Location as LocationCurve;
            Line myall = (wallLocationCurve.Curve as Line);
            _startPoint = CurveUtils.GetEndPoint(myall, 0);
            _endPoint = CurveUtils.GetEndPoint(myall, 1);
        }

        /// <summary>
        /// Returns the level directly above previousLevel by ProjectElevation. The result is null
        /// when previousLevel is null, is not found, or is the highest level. Example: levels at 0,
        /// 3 and 6 with previousLevel at 3 return the level at 6.
        /// </summary>
        public Autodesk.Revit.DB.Level getNextLevelFromLevel(UIApplication uiApp, Autodesk.Revit.DB.Level previousLevel) {
            if (previousLevel == null) {
                return null;
            }
            Autodesk.Revit.DB.Level currLevel = LevelUtils.Level(uiApp.ActiveUIDocument.Document.ActiveView);
            FilteredElementCollector col = new FilteredElementCollector(uiApp.ActiveUIDocument.Document);
            IList<Element> allLevel = col.OfCategory(BuiltInCategory.OST_Levels).ToElements();
            List<Autodesk.Revit.DB.Level> allLevel2 = new List<Autodesk.Revit.DB.Level>();
            foreach (Element levelElement in allLevel) {
                // The collector has no instance filter, so the as-cast is what keeps only Level
                // objects.
                Autodesk.Revit.DB.Level currentLevel = levelElement as Autodesk.Revit.DB.Level;
                if (currentLevel != null) {
                    try {
                        allLevel2.Add(currentLevel);
                    } catch (Exception) {
                    }
                }
            }
            // OrderBy is stable, so levels at equal elevation keep their collector order.
            var orderedLevels = allLevel2.OrderBy(level => level.ProjectElevation).ToArray();
            for (int i = 0; i < orderedLevels.Length; i++)
            {
                if (orderedLevels[i].Id == previousLevel.Id) {
                    if (i < orderedLevels.Length - 1) {
                        return orderedLevels[++i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search of onlyCenterLine for the id.
        /// </summary>
        private bool IsCategoryOnlyCenterLine(int categoryId) {
            return onlyCenterLine.Any(x => x == categoryId);
        }

        /// <summary>
        /// Linear search of noCenterLine for the id.
        /// </summary>
        private bool IsCategoryNoCenterLine(int categoryId) {
            return noCenterLine.Any(x => x == categoryId);
        }

        /// <summary>
        /// Re-applies editability to every row from column 2 and the category in column 0.
        /// </summary>
        private void repairReadOnly() {
            DataView view = (DataView)dgData.DataSource;
            DataTable dt = view.Table;
            foreach (DataGridViewRow row in dgData.Rows) {
                bool isChecked = false;
                int catId = 0;
                bool isCtrlLine = false;
                // If column 2 cannot be cast, the row counts as unchecked with category 0. If only
                // column 0 fails, the checked state read first is kept.
                try {
                    isChecked = (bool)dgData[2, row.Index].Value;
                    catId = (int)dgData[0, row.Index].Value;
                } catch (Exception) {
                }
                if (IsCategoryOnlyCenterLine(catId)) {
                    isCtrlLine = true;
                }
                // A checked row opens columns 3 to 5. A checked center-line-only category instead
                // has columns 3 and 4 cleared and locked, and column 5 forced true but left
                // editable.
                if (isChecked) {
                    if (!isCtrlLine) {
                        dgData[3, row.Index].ReadOnly = false;
                        dgData[4, row.Index].ReadOnly = false;
                        dgData[5, row.Index].ReadOnly = false;
                    } else {
                        dgData[3, row.Index].Value = false;
                        dgData[4, row.Index].Value = false;
                        dgData[3, row.Index].ReadOnly = true;
                        dgData[4, row.Index].ReadOnly = true;
                        dgData[5, row.Index].ReadOnly = false;
                        dgData[5, row.Index].Value = true;
                    }
                } else {
                    // Unchecked rows get columns 3 to 5 cleared and locked, whatever their
                    // category.
                    if (!isCtrlLine) {
                        dgData[3, row.Index].Value = false;
                        dgData[4, row.Index].Value = false;
                        dgData[5, row.Index].Value = false;
                        dgData[3, row.Index].ReadOnly = true;
                        dgData[4, row.Index].ReadOnly = true;
                        dgData[5, row.Index].ReadOnly = true;
                    } else {
                        dgData[3, row.Index].Value = false;
                        dgData[4, row.Index].Value = false;
                        dgData[5, row.Index].Value = false;
                        dgData[3, row.Index].ReadOnly = true;
                        dgData[4, row.Index].ReadOnly = true;
                        dgData[5, row.Index].ReadOnly = true;
                    }
                }
                isCtrlLine = false;
            }
        }

        private void buttonSave_Click(object sender, EventArgs e) {
            DataView view = (DataView)dgData.DataSource;
            // The copy is detached from the grid's table and renamed after the selected preset.
            DataTable dt = view.Table.Copy();
            dt.TableName = (string)dimensionPresetComboBox.SelectedItem;
            // The checkbox state is stored as the text "True" or "False" in DisplayExpression.
            dt.DisplayExpression = checkBoxKilnoti.Checked.ToString();
            // AcceptChanges marks all rows unchanged before the table is stored.
            dt.AcceptChanges();
            DataSetSerializationInfo info = DataSetSerializationInfo.GetPersited();
            // When no persisted info is returned, nothing is saved.
            if (info != null) {
                // New preset: the one-dimension-line flag is appended to match the table's new
                // last position.
                if (!info.Ds.Tables.Contains(dt.TableName)) {
                    DataTable added = dt.Copy();
                    info.Ds.Tables.Add(added);
                    info.oneDimensionLine.Add(checkBoxOneDimensionLine.Checked);
                    info.filteringCategories.Add(GetCategoriesFilter());
                    info.Kilnoti = checkBoxKilnoti.Checked;
                    info.Persist();
                } else {
                    // An existing preset with the same name is removed first, so that the saved
                    // copy takes its place.
                    foreach (DataTable ot in info.Ds.Tables) {
                        if (ot.TableName == dt.TableName) {
                            int removeIndex = info.Ds.Tables.IndexOf(ot);
                            info.RemoveAtIndex(removeIndex, ot);
                            break;
                        }
                    }
                    // The replacement is added at the end, with its flags appended to match, just
                    // as for a new preset.
                    DataTable added = dt.Copy();
                    info.Ds.Tables.Add(added);
                    int lastindex = info.Ds.Tables.IndexOf(added);
                    info.oneDimensionLine.Add(checkBoxOneDimensionLine.Checked);
                    info.filteringCategories.Add(GetCategoriesFilter());
                    info.Kilnoti = checkBoxKilnoti.Checked;
                    info.Persist();
                }
            } else {
            }
        }

        /// <summary>
        /// Removes the selected preset, persists, then reloads the persisted data to rebind the
        /// grid and the preset list.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e) {
            string currChoice = (string)dimensionPresetComboBox.SelectedItem;
            DataSetSerializationInfo info = DataSetSerializationInfo.GetPersited();
            if (info != null) {
                foreach (DataTable table in info.Ds.Tables) {
                    if (table.TableName == currChoice) {
                        int removeIndex = info.Ds.Tables.IndexOf(table);
                        info.RemoveAtIndex(removeIndex, table);
                        break;
                    }
                }
                // If the deleted preset was the default and others remain, the first remaining
                // table becomes the default.
                if (info.Ds.Tables.Count != 0) {
                    if (currChoice == info.DefaultTableName) {
                        info.DefaultTableName = info.Ds.Tables[0].TableName;
                    }
                }
                info.Kilnoti = checkBoxKilnoti.Checked;
                info.Persist();
            }
            DataSetSerializationInfo next = DataSetSerializationInfo.GetPersited();
            if (next != null) {
                if (next.Ds.Tables.Count != 0) {
                    // The grid and dataTView are rebound to the default preset's view, and the
                    // preset names are shown sorted alphabetically.
                    dgData.DataSource = next.Ds.Tables[next.DefaultTableName].DefaultView;
                    IList<string> presetNames = new List<string>();
                    foreach (DataTable table in next.Ds.Tables) {
                        presetNames.Add(table.TableName);
                    }
                    presetNames = presetNames.OrderBy(x => x).ToList();
                    dataTView = next.Ds.Tables[next.DefaultTableName].DefaultView;
                    dimensionPresetComboBox.DataSource = presetNames;
                    dimensionPresetComboBox.SelectedText = next.DefaultTableName;
                    dimensionPresetComboBox.SelectedItem = next.DefaultTableName;
                    dimensionPresetComboBox.BindingContext = this.BindingContext;
                }
                // With no presets left, the profile file is deleted and the combo box selection is
                // cleared.
                if (next.Ds.Tables.Count == 0) {
                    BrinoNo.Utilities.AppDomainUtils.ApplicationData.DeleteFile("DimensionProfiles.xml");
                    dimensionPresetComboBox.SelectedText = "";
                    dimensionPresetComboBox.SelectedItem = "";
                }
            }
            // Runs on every path, whether or not anything was deleted.
            ProcessDimensioningSettingTable();
        }

        private void dgData_CurrentCellChanged(object sender, EventArgs e) {
        }

        private void dgData_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
        }
    }
}
