/*
 * Handles dimensioning of several picked walls on one form and keeps a default layout of dimension
 * lines in an XML file. GetWallForMultipleWalls adds one picked wall per call to multipleWallList.
 * One of the PickDimensionPoint methods then fills sidePoint, pickedDimensionPoint and
 * pickedSideOrientation. The two one-line inserters and GetDimensionPlacemenetLine read those
 * fields, together with lastMasterWall, to place a dimension. MultipleWallsDimensionig gathers
 * per-wall reference lists and hands them to InsertDimensionsForMultipleWalls. Separately,
 * InitializeDefaultWallConfiguration writes three settings tables, and
 * GetDimensionLineSettingsListFromDefaultTableXML reads the default one back into
 * DimensionLineSettings objects, which GetModeNumber maps to a mode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using BrinoNo.Utilities;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Geometry.DataClasses;
using BrinoNo.Revit.SmartDimensions.Common;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Filters the list so that it keeps only elements none of whose points lie exactly in
        /// currentDirVec's direction from intersectPoint. For example, with intersectPoint (0,0,0)
        /// and direction (1,0,0), a point at (5,0,0) normalizes to (1,0,0), so its element is
        /// dropped, while a point at (0,5,0) leaves its element in. The list is rebuilt, and the
        /// caller's variable is pointed at the new list through ref.
        /// </summary>
        private void RemoveReferencesFromPointByDirectionModified(ref List<DimensionedElement> previousSortedDimensionElem, XYZ intersectPoint, XYZ currentDirVec)
        {
            List<DimensionedElement> newList = new List<DimensionedElement>();
            bool found = true;
            foreach (DimensionedElement de in previousSortedDimensionElem)
            {
                // Reset for each element; true means the element is kept unless one of its points
                // matches.
                found = true;
                foreach (PointAndReference par in de.PointAndReference)
                {
                    // References tagged as diagonal wall edges never cause an element to be
                    // dropped, whatever their direction.
                    if (par.Tag != NonPerpendicularWallJoinReferenceProvider.DiagonalWallEdgeReference)
                    {
                        var checkPoint = (par.Point - intersectPoint).Normalize();
                        if (checkPoint.IsAlmostEqualTo(currentDirVec))
                        {
                            found = false;
                            // A single matching point is enough to exclude the whole element, so
                            // the rest of its points are skipped.
                            break;
                        }
                    }
                }
                if (found)
                {
                    newList.Add(de);
                }
            }

            // Assigning to the ref parameter replaces the caller's list reference instead of
            // editing the old list in place.
            previousSortedDimensionElem = newList;
        }

        /// <summary>
        /// Places one dimension through all references in masterRa, using the line from
        /// GetDimensionPlacemenetLine. lastMasterWall must have a LocationCurve whose curve is a
        /// Line, or the endpoint reads fail. If no point was picked, the midpoint of the extended
        /// master line becomes pickedDimensionPoint.
        /// </summary>
        private void InsertDimenisonForMultipleWallsOneLine(ReferenceArray masterRa, List<DimensionedElement> previousSortedDimensionElem)
        {
            var masterLC = this.lastMasterWall.Location as LocationCurve;
            var masterLine = masterLC.Curve as Line;
            var startPoint = CurveUtils.GetEndPoint(masterLine, 0);
            var endPoint = CurveUtils.GetEndPoint(masterLine, 1);
            var direction = (startPoint - endPoint).Normalize();
            // Pushes the end 100 units further along the wall. For a wall from (0,0,0) to
            // (10,0,0), the end becomes (110,0,0).
            var newEP = endPoint + ((endPoint - startPoint).Normalize() * 100.0);
            endPoint = newEP;
            var currentDirVec = (_modifiedStartPoint - endPoint).Normalize();

            // Uses the already-moved end, so the direction still runs along the wall. In the
            // example, the start becomes (-100,0,0), and the midpoint used below is (5,0,0).
            var newEP1 = startPoint + (((startPoint - endPoint).Normalize() * 100.0));
            startPoint = newEP1;

            var view = this._uiApp.ActiveUIDocument.Document.ActiveView;
            Line secLine = null;
            if (this.pickedDimensionPoint != null)
            {
                secLine = GetLinePerpedicularToWallCenterLine(this.pickedDimensionPoint, this.lastMasterWall);
            }
            else
            {
                // Fallback when nothing was picked. The orientation is set to the zero vector, so
                // any offset later multiplied by pickedSideOrientation adds nothing.
                this.pickedDimensionPoint = (startPoint + endPoint) / 2.0;
                secLine = GetLinePerpedicularToWallCenterLine(this.pickedDimensionPoint, this.lastMasterWall);
                this.pickedSideOrientation = new XYZ(0, 0, 0);
            }
            var dimLineOffset = 0.0;
            if (secLine != null)
            {
                Dimension w = null;
                // A throwaway dimension on the wall line is created only to read its type's
                // DIM_STYLE_DIM_LINE_SNAP_DIST value, and it is then deleted. Any exception leaves
                // dimLineOffset at 0.
                try
                {
                    w = this._uiApp.ActiveUIDocument.Document.Create.NewDimension(view, masterLine, masterRa);
                    if (w != null)
                    {
                        var wallDimType = w.DimensionType;
                        var dimTypeModifiedParameter = wallDimType.GetParameter(BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST);
                        dimLineOffset = dimTypeModifiedParameter.AsDouble();
                    }
                    DocumentUtils.DeleteElement(this._uiApp.ActiveUIDocument.Document, w);
                }
                catch (Exception)
                {
                }
            }
            // Scales the snap distance by 100; when it could not be read, it stays 0.
            dimLineOffset = dimLineOffset * 100.0;


            XYZ s1Point;
            XYZ e1Point;
            // The endpoints depend on useUserSelectedPoint, sidePoint, pickedDimensionPoint and
            // pickedSideOrientation, so the pick methods must have run first.
            GetDimensionPlacemenetLine(out s1Point, out e1Point);
            var mld = LineUtils.NewLineBound(s1Point, e1Point);

            // The real dimension is created and styled inside its own transaction named "dim".
            var t = new Transaction(this._uiApp.ActiveUIDocument.Document, "dim");
            try
            {
                t.Start();
                var dim = this._uiApp.ActiveUIDocument.Document.Create.NewDimension(view,
                    mld, masterRa);
                // The continuous line style is applied before the commit, so creation and styling
                // end up in the same transaction.
                SetConiniousLineStyle(dim);
                t.Commit();
            }
            catch (Exception)
            {
                t.Commit();
            }
        }

        /// <summary>
        /// Same as the one-line inserter, but it shifts the placement line by dimLineNr times the
        /// scaled snap distance along pickedSideOrientation, so that successive lines stack apart.
        /// For example, a snap distance of 0.02 scales to 2; with dimLineNr 3 and orientation
        /// (0,-1,0), both endpoints move by (0,-6,0). dimLineNr 0 leaves the line at its base
        /// position.
        /// </summary>
        private void InsertDimenisonForMultipleWallsOneLinePushed(ReferenceArray masterRa, List<DimensionedElement> previousSortedDimensionElem, int dimLineNr)
        {
            var view = this._uiApp.ActiveUIDocument.Document.ActiveView;
            var masterLC = this.lastMasterWall.Location as LocationCurve;
            var masterLine = masterLC.Curve as Line;
            var startPoint = CurveUtils.GetEndPoint(masterLine, 0);
            var endPoint = CurveUtils.GetEndPoint(masterLine, 1);
            var direction = (startPoint - endPoint).Normalize();
            var newEP = endPoint + ((endPoint - startPoint).Normalize() * 100.0);
            endPoint = newEP;
            var currentDirVec = (_modifiedStartPoint - endPoint).Normalize();
            var newEP1 = startPoint + (((startPoint - endPoint).Normalize() * 100.0));
            startPoint = newEP1;
            Line secLine = null;
            if (this.pickedDimensionPoint != null)
            {
                secLine = GetLinePerpedicularToWallCenterLine(this.pickedDimensionPoint, this.lastMasterWall);
            }
            else
            {
                this.pickedDimensionPoint = (startPoint + endPoint) / 2.0;
                secLine = GetLinePerpedicularToWallCenterLine(this.pickedDimensionPoint, this.lastMasterWall);
                this.pickedSideOrientation = new XYZ(0, 0, 0);
            }
            var dimLineOffset = 0.0;
            if (secLine != null)
            {
                Dimension w = null;
                // Unlike the other inserter, the throwaway dimension gets its own transaction,
                // which is rolled back if creating, reading or deleting it throws.
                Transaction t = new Transaction(this._uiApp.ActiveUIDocument.Document, Localization.GetString("commandPreselectedWallsDimensioning"));
                try
                {
                    t.Start();
                    w = this._uiApp.ActiveUIDocument.Document.Create.NewDimension(view, masterLine, masterRa);
                    if (w != null)
                    {
                        var wallDimType = w.DimensionType;
                        var dimTypeModifiedParameter = wallDimType.GetParameter(BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST);
                        dimLineOffset = dimTypeModifiedParameter.AsDouble();
                    }
                    DocumentUtils.DeleteElement(this._uiApp.ActiveUIDocument.Document, w);
                    t.Commit();
                }
                catch (Exception)
                {
                    t.RollBack();
                }
            }
            // In views whose up direction is vertical, the stacking direction is forced straight
            // down, replacing the orientation picked earlier.
            var wallUpVec = view.UpDirection;
            if (wallUpVec.IsAlmostEqualTo(new XYZ(0, 0, 1)) || wallUpVec.IsAlmostEqualTo(new XYZ(0, 0, -1)))
            {
                this.pickedSideOrientation = new XYZ(0, 0, -1);
            }
            dimLineOffset = dimLineOffset * 100.0;


            XYZ s1Point;
            XYZ e1Point;
            GetDimensionPlacemenetLine(out s1Point, out e1Point);
            // The shift uses the offset read above; if that read failed, the offset is 0 and every
            // line lands on the same place.
            s1Point += this.pickedSideOrientation * dimLineNr * dimLineOffset;
            e1Point += this.pickedSideOrientation * dimLineNr * dimLineOffset;
            s1Point.Normalize();
            var mld = LineUtils.NewLineBound(s1Point, e1Point);
            // A second, separate transaction commits the visible dimension independently of the
            // temporary one.
            Transaction t1 = new Transaction(this._uiApp.ActiveUIDocument.Document, Localization.GetString("commandPreselectedWallsDimensioning"));
            try
            {
                t1.Start();
                var dim = this._uiApp.ActiveUIDocument.Document.Create.NewDimension(view,
                    mld, masterRa);
                SetConiniousLineStyle(dim);
                t1.Commit();
            }
            catch (Exception)
            {
                t1.Commit();
            }
        }

        /// <summary>
        /// Returns the two endpoints for the dimension line. Without a user-selected point, the
        /// line parallels the location line of the wall nearest sidePoint. It is pushed along
        /// pickedSideOrientation by _dimensionOffsetRvtUnits plus the distance from that wall's
        /// start to its point nearest sidePoint. With a user-selected point, the line is the one
        /// GetLinePerpedicularToWallCenterLine returns for pickedDimensionPoint.
        /// </summary>
        private void GetDimensionPlacemenetLine(out XYZ startP, out XYZ endP)
        {
            if (!useUserSelectedPoint)
            {
                Wall oneWall = FindNearestWallToSelectedPoint();                
                var oneWallLine = GetLocationLineFromWall(oneWall);
                var points = Utils.GetPoints(oneWall, _uiApp);
                
                double nearest = double.MaxValue;
                XYZ nearestPoint = null;
                foreach (var p in points)
                {
                    // Because the comparison is >=, the last point among equally near ones wins.
                    if (nearest >= this.sidePoint.DistanceTo(p))
                    {
                        nearest = this.sidePoint.DistanceTo(p);
                        nearestPoint = p;
                    }
                }
                // Reached only when Utils.GetPoints yields no points; the line is then offset by
                // the base amount alone.
                if (nearestPoint == null)
                {
                    startP = CurveUtils.GetEndPoint(oneWallLine, 0) + this.pickedSideOrientation * this._dimensionOffsetRvtUnits;
                    endP = CurveUtils.GetEndPoint(oneWallLine, 1) + this.pickedSideOrientation * this._dimensionOffsetRvtUnits;
                }
                else
                {
                    // The distance is measured from the wall's start point, not perpendicular to
                    // the wall. For example, with start (0,0,0), nearest point (3,4,0) and a base
                    // offset of 2, both ends move 7 units along pickedSideOrientation.
                    var distance = CurveUtils.GetEndPoint(oneWallLine, 0).DistanceTo(nearestPoint);
                    startP = CurveUtils.GetEndPoint(oneWallLine, 0) + this.pickedSideOrientation * (this._dimensionOffsetRvtUnits + distance);
                    endP = CurveUtils.GetEndPoint(oneWallLine, 1) + this.pickedSideOrientation * (this._dimensionOffsetRvtUnits + distance);
                }
            }
            else
            {
                Wall oneWall = FindNearestWallToSelectedPoint();                
                // If no wall in the list produced a nearest point, the wall from the last pick is
                // used instead.
                if (oneWall == null)
                {
                    oneWall = this.oneOfMultipleWall as Wall;
                }
                var oneWallLine = GetLocationLineFromWall(oneWall);
                var dimLine = GetLinePerpedicularToWallCenterLine(this.pickedDimensionPoint, oneWall);
                startP = CurveUtils.GetEndPoint(dimLine, 0);
                endP = CurveUtils.GetEndPoint(dimLine, 1);
            }
        }

        /// <summary>
        /// Scans every wall in multipleWallList and returns the one owning the point closest to
        /// sidePoint. Because the comparison is strict, the first wall to reach a distance wins
        /// ties. It returns null when the list is empty or no wall yields points. The list itself
        /// must not be null.
        /// </summary>
        private Wall FindNearestWallToSelectedPoint()
        {
            double nearest = double.MaxValue;
            Wall nearestWall = null;
            foreach (Wall oneWall in multipleWallList)
            {                
                var points = Utils.GetPointsForNearest(oneWall, _uiApp, this.sidePoint);
                foreach (var p in points)
                {
                    if (nearest > this.sidePoint.DistanceTo(p))
                    {
                        nearest = this.sidePoint.DistanceTo(p);
                        nearestWall = oneWall;
                    }
                }
            }
            return nearestWall;
        }

        /// <summary>
        /// Adds one picked wall per call, with the selection filter limited to the walls category.
        /// Once a first wall exists, it is also handed to the filter. A cancelled pick is not
        /// caught here and reaches the caller.
        /// </summary>
        public void GetWallForMultipleWalls()
        {
            List<int> filterCategoriesList = new List<int>();
            filterCategoriesList.Add((int)BuiltInCategory.OST_Walls);
            DimensionSelectionFilter dsf = new DimensionSelectionFilter();
            dsf.setFilterCategories(filterCategoriesList);
            if (this.firstSelectedWall != null)
                dsf.SetFirstSelectedWall(this.firstSelectedWall);

            string pickMessage = Localization.GetString("messagePickWall");
            
            Reference refMessage;
            refMessage = this._uiApp.ActiveUIDocument.Selection.PickObject(ObjectType.Element, dsf, pickMessage);
            this.oneOfMultipleWall = GetElementFromReference(refMessage, this._uiApp.ActiveUIDocument.Document);
            // Picks that are not walls are ignored. The list is created on the first wall, and
            // firstSelectedWall is set only then, so later picks do not replace it.
            if (this.oneOfMultipleWall is Wall)
            {
                if (this.multipleWallList == null)
                {
                    this.multipleWallList = new List<Wall>();
                }
                this.multipleWallList.Add(this.oneOfMultipleWall as Wall);
                if (this.firstSelectedWall == null)
                    this.firstSelectedWall = this.oneOfMultipleWall as Wall;
            }
        }

        /// <summary>
        /// Reads the side point for dimensioning and derives pickedSideOrientation from it,
        /// relative to the last picked wall (oneOfMultipleWall). It returns false on cancel or on a
        /// second failure. Any other first failure assigns a new workplane and retries the pick
        /// once.
        /// </summary>
        public bool PickDimensionPointMultipleWalls()
        {
            string pickMessage = Localization.GetString("messagePickDimensionPoint");
            try
            {
                this.sidePoint = this._uiApp.ActiveUIDocument.Selection.PickPoint(ObjectSnapTypes.None, pickMessage);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return false;
            }
            catch (Exception)
            {
                try
                {
                    CreateAndAssignNewWorkplane();
                    this.sidePoint = this._uiApp.ActiveUIDocument.Selection.PickPoint(ObjectSnapTypes.None, pickMessage);
                    this.pickedDimensionPoint = this.sidePoint;
                }
                catch (Exception)
                {
                    return false;
                }
            } 
            // Both fields hold the same point after a successful pick, whichever branch produced
            // it.
            this.pickedDimensionPoint = this.sidePoint;
            Wall oneOfMultipleWallAc = this.oneOfMultipleWall as Wall;            

            var locationWallCurve = GetLocationLineFromWall(oneOfMultipleWallAc);
            // The projection result only gates the orientation update; the projected point itself
            // is replaced on the next lines.
            IntersectionResult projection = locationWallCurve.Project(this.sidePoint);
            XYZ point = null;
            if (projection != null)
            {
                point = projection.XYZPoint;
            }
            if (point != null)
            {
                Plane pl = GetDimensionPlane(locationWallCurve);
                // The side orientation is the unit vector from the point's projection on the
                // dimension plane back to the picked point. It therefore points toward the side
                // the user clicked.
                point = ProjectionUtils.PointProjectionOnPlane(pl.Normal, pl.Origin, this.sidePoint);

                this.pickedSideOrientation = (this.sidePoint - point).Normalize();
            }
            // Returns true even when the projection failed and pickedSideOrientation was left
            // unchanged.
            return true;
        }

        /// <summary>
        /// Gets the dimension plane from the wall location curve.
        /// </summary>
        private Plane GetDimensionPlane(Curve locationCurve)
        {
            // Takes the direction between the curve points at raw parameters 0.5 and 0, and uses
            // it with the curve's start point to build the first plane.
            XYZ dir = (locationCurve.Evaluate(0, false) - locationCurve.Evaluate(0.5, false)).Normalize();

            Plane p = PlaneUtils.NewPlane(dir, locationCurve.Evaluate(0, false));
            Plane finalPlane;
            // When the active view looks along the first plane's X vector, its Y vector is used
            // instead, so the vector chosen for the final plane is never parallel to the view
            // direction.
            if (this._uiApp.ActiveUIDocument.ActiveView.ViewDirection.IsAlmostEqualTo(p.XVec) || this._uiApp.ActiveUIDocument.ActiveView.ViewDirection.IsAlmostEqualTo(p.XVec.Negate()))
            {
                finalPlane = PlaneUtils.NewPlane(p.YVec, locationCurve.Evaluate(0, false));
            }
            else
            {
                finalPlane = PlaneUtils.NewPlane(p.XVec, locationCurve.Evaluate(0, false));
            }
            return finalPlane;
        }

        /// <summary>
        /// Same flow as PickDimensionPointMultipleWalls, but the orientation is measured against
        /// the first wall of multipleWallList. The list must therefore hold at least one wall.
        /// </summary>
        public bool PickDimensionPointMultipleWallsPreselected()
        {
            string pickMessage = Localization.GetString("messagePickDimensionPoint");
            try
            {
                this.sidePoint = this._uiApp.ActiveUIDocument.Selection.PickPoint(ObjectSnapTypes.None, pickMessage);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return false;
            }
            catch (Exception)
            {
                try
                {
                    CreateAndAssignNewWorkplane();
                    this.sidePoint = this._uiApp.ActiveUIDocument.Selection.PickPoint(ObjectSnapTypes.None, pickMessage);
                    this.pickedDimensionPoint = this.sidePoint;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            this.pickedDimensionPoint = this.sidePoint;
            Wall oneOfMultipleWallAc = this.multipleWallList[0];

            var locationWallCurve = GetLocationLineFromWall(oneOfMultipleWallAc);
            IntersectionResult projection = locationWallCurve.Project(this.sidePoint);
            XYZ point = null;
            if (projection != null)
            {
                point = projection.XYZPoint;
            }
            if (point != null)
            {
                Plane pl = GetDimensionPlane(locationWallCurve);
                point = ProjectionUtils.PointProjectionOnPlane(pl.Normal, pl.Origin, this.sidePoint);

                this.pickedSideOrientation = (this.sidePoint - point).Normalize();
            }
            return true;
        }

        /// <summary>
        /// Sorts the walls first, then collects one reference list per wall from ApdorotiWalla,
        /// skipping null results. Everything is passed to InsertDimensionsForMultipleWalls with the
        /// joinGridDimensions field rather than a parameter. A single wall is passed with the
        /// eighth argument true, and several with false. An empty list makes no calls and inserts
        /// with empty lists.
        /// </summary>
        public void MultipleWallsDimensionig(Dictionary<ElementId, DimensionCreationMode> dimInfo, bool getGrids, int mode,
            bool getWallCenterLines, bool separateDimensionLines, bool removeGridDuplicates)
        {
            this.SortMultipleWallsList();
            List<List<DimensionedElement>> dimensionList = new List<List<DimensionedElement>>();
            List<List<DimensionedElement>> joinedWallEnds = new List<List<DimensionedElement>>();
            List<DimensionedElement> forDimenionInsertion = null;
            int lastIndex = multipleWallList.Count - 1;
            if (multipleWallList.Count == 1)
            {
                // In the single-wall case, joinedWallEnds stays empty.
                forDimenionInsertion = ApdorotiWalla(multipleWallList[0], dimInfo, getGrids, mode, getWallCenterLines, separateDimensionLines, removeGridDuplicates, true, multipleWallList);
                if (forDimenionInsertion != null)
                {
                    dimensionList.Add(forDimenionInsertion);
                }
            }
            else
            {
                for (int i = 0; i < multipleWallList.Count; i++)
                {
                    forDimenionInsertion = null;
                    if (i == 0 && lastIndex == 0)
                    {
                        forDimenionInsertion = ApdorotiWalla(multipleWallList[i], dimInfo, getGrids, mode, getWallCenterLines, separateDimensionLines, removeGridDuplicates, false, multipleWallList);
                    }
                    else
                    {
                        forDimenionInsertion = ApdorotiWalla(multipleWallList[i], dimInfo, getGrids, mode, getWallCenterLines, separateDimensionLines, removeGridDuplicates, false, multipleWallList);
                    }
                    if (forDimenionInsertion != null)
                    {
                        dimensionList.Add(forDimenionInsertion);
                    }
                    // A wall-end entry is added for each wall, even when that wall's reference
                    // list was null. joinedWallEnds can therefore be longer than dimensionList,
                    // and their indexes need not line up.
                    joinedWallEnds.Add(GetWallEndsOrJoinedWallBothRef(multipleWallList[i]));
                }
            }
            InsertDimensionsForMultipleWalls(dimensionList, this.joinGridDimensions, separateDimensionLines, removeGridDuplicates, joinedWallEnds);
        }

        /// <summary>
        /// Maps a DimensionLineSettings to a mode from its intersectingWalls, openings and grids
        /// flags; walls and wallEnds play no part. The checks run in order. With intersectingWalls
        /// and openings both false, grids chooses between 1 and 5. Openings alone gives 2,
        /// intersectingWalls alone gives 3, and both give 4. Grids matters only in the first case,
        /// so true/false/true gives 3.
        /// </summary>
        private int GetModeNumber(DimensionLineSettings dls)
        {
            if (dls.intersectingWalls == false && dls.openings == false && dls.grids == false)
            {
                return 1;
            }
            else if (dls.openings == true && dls.intersectingWalls == false)
            {
                return 2;
            }
            else if (dls.intersectingWalls == true && dls.openings == false)
            {
                return 3;
            }
            else if (dls.intersectingWalls == true && dls.openings == true)
            {
                return 4;
            }
            else if (dls.intersectingWalls == false && dls.openings == false && dls.grids == true)
            {
                return 5;
            }
            return 0;
        }

        /// <summary>
        /// Returns the default view of the table named DefaultTableName. It returns null when the
        /// file cannot be deserialized as DataSetSerializationInfo.
        /// </summary>
        private DataView GetDefaultDimensionLineTableFromXML()
        {
            var result = AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true) as DataSetSerializationInfo;
            if (result != null)
            {
                return result.Ds.Tables[result.DefaultTableName].DefaultView;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Turns the default table into a list of dimension-line settings, one per enabled column.
        /// Column 0 holds labels and is skipped. In each other column, row 0 enables the line, and
        /// rows 1 to 5 set walls, wallEnds, intersectingWalls, openings and grids. This row order
        /// must match InitializeDefaultWallConfiguration. Returns null when no XML could be read.
        /// </summary>
        private List<DimensionLineSettings> GetDimensionLineSettingsListFromDefaultTableXML()
        {
            List<DimensionLineSettings> dimensionLineSettings = new List<DimensionLineSettings>();
            var dataView = GetDefaultDimensionLineTableFromXML();
            if (dataView == null)
            {
                return null;
            }
            else
            {
                var table = dataView.Table;
                foreach (DataColumn col in table.Columns)
                {
                    // Column 0 is the text label column, and casting its cells to bool would fail.
                    if (table.Columns.IndexOf(col) == 0)
                    {
                        continue;
                    }
                    else
                    {
                        var cr = false;
                        DimensionLineSettings dls = null;
                        // Every cell is cast directly to bool, so an empty or non-boolean cell
                        // throws.
                        foreach (DataRow row in table.Rows)
                        {
                            if (table.Rows.IndexOf(row) == 0)
                            {
                                // When row 0 is false, the remaining rows of that column are read
                                // but ignored, and no settings object is created.
                                cr = (bool)row[col];
                                if (cr == true)
                                {
                                    dls = new DimensionLineSettings();
                                }
                            }
                            else
                            {
                                if (cr == true)
                                {
                                    // Rows past index 5 are ignored. With the shipped first table,
                                    // only column 1dt is enabled, giving walls, wallEnds and grids
                                    // true. That yields a single setting, which maps to mode 5.
                                    if (table.Rows.IndexOf(row) == 1)
                                    {
                                        dls.walls = (bool)row[col];
                                    }
                                    if (table.Rows.IndexOf(row) == 2)
                                    {
                                        dls.wallEnds = (bool)row[col];
                                    }
                                    if (table.Rows.IndexOf(row) == 3)
                                    {
                                        dls.intersectingWalls = (bool)row[col];
                                    }
                                    if (table.Rows.IndexOf(row) == 4)
                                    {
                                        dls.openings = (bool)row[col];
                                    }
                                    if (table.Rows.IndexOf(row) == 5)
                                    {
                                        dls.grids = (bool)row[col];
                                    }
                                }
                            }
                        }
                        if (dls != null)
                        {
                            dimensionLineSettings.Add(dls);
                        }
                    }
                }
                return dimensionLineSettings;
            }
        }

        /// <summary>
        /// Writes the default settings file with three tables sharing one layout. Column 0 holds
        /// labels, and five boolean columns each describe one dimension line. Row 0 enables a
        /// column, and the following rows are walls, wall ends, intersecting walls, openings and
        /// grids. The parser depends on both the column order and this row order.
        /// </summary>
        private void InitializeDefaultWallConfiguration()
        {
            // Create data for DataSetSerializationInfo.
            //
            DataTable dataTable = new DataTable();

            // Create new DataColumn, set DataType,
            // ColumnName and add to DataTable.
            dataTable.Columns.Add("Dimensioning Element",
                typeof(string));

            dataTable.Columns.Add("1dt",
                typeof(bool));

            dataTable.Columns.Add("2dt",
                typeof(bool));

            dataTable.Columns.Add("3dt",
                typeof(bool));

            dataTable.Columns.Add("4dt",
                typeof(bool));

            dataTable.Columns.Add("5dt",
                typeof(bool));

            DataRow row;

            row = dataTable.NewRow();
            // The first row has an empty label because it is the enable row, not an element kind.
            row["Dimensioning Element"] = "";
            row["1dt"] = true;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable.Rows.Add(row);

            row = dataTable.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueWalls");
            row["1dt"] = true;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable.Rows.Add(row);

            row = dataTable.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueWallEnds");
            row["1dt"] = true;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable.Rows.Add(row);

            row = dataTable.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueIntersectingWalls");
            row["1dt"] = false;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable.Rows.Add(row);

            row = dataTable.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueOpenings");
            row["1dt"] = false;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable.Rows.Add(row);

            row = dataTable.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueGrids");
            row["1dt"] = true;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable.Rows.Add(row);

            DataSet ds = new DataSet();
            dataTable.TableName = "Grids&Walls";
            // These DataTable string properties carry numeric and flag text with each table
            // through serialization; they are stored as given here.
            dataTable.DisplayExpression = "4.921259842515";
            dataTable.Prefix = "true";
            dataTable.Namespace = "3.2808398950099997";

            DataTable dataTable2 = new DataTable();

            // Create new DataColumn, set DataType,
            // ColumnName and add to DataTable.
            dataTable2.Columns.Add("Dimensioning Element",
                typeof(string));

            dataTable2.Columns.Add("1dt",
                typeof(bool));

            dataTable2.Columns.Add("2dt",
                typeof(bool));

            dataTable2.Columns.Add("3dt",
                typeof(bool));

            dataTable2.Columns.Add("4dt",
                typeof(bool));

            dataTable2.Columns.Add("5dt",
                typeof(bool));


            row = dataTable2.NewRow();
            row["Dimensioning Element"] = "";
            row["1dt"] = true;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable2.Rows.Add(row);

            row = dataTable2.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueWalls");
            row["1dt"] = true;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable2.Rows.Add(row);

            row = dataTable2.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueWallEnds");
            row["1dt"] = false;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable2.Rows.Add(row);

            row = dataTable2.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueIntersectingWalls");
            row["1dt"] = true;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable2.Rows.Add(row);

            row = dataTable2.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueOpenings");
            row["1dt"] = true;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable2.Rows.Add(row);

            row = dataTable2.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueGrids");
            row["1dt"] = false;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable2.Rows.Add(row);

            // In this table only 1dt is enabled, with walls, intersecting walls and openings on.
            dataTable2.TableName = "Walls (Internal Dimensioning)";
            dataTable2.DisplayExpression = "4.921259842515";
            dataTable2.Prefix = "true";
            dataTable2.Namespace = "3.2808398950099997";

            DataTable dataTable3 = new DataTable();

            // Create new DataColumn, set DataType,
            // ColumnName and add to DataTable.
            dataTable3.Columns.Add("Dimensioning Element",
                typeof(string));

            dataTable3.Columns.Add("1dt",
                typeof(bool));

            dataTable3.Columns.Add("2dt",
                typeof(bool));

            dataTable3.Columns.Add("3dt",
                typeof(bool));

            dataTable3.Columns.Add("4dt",
                typeof(bool));

            dataTable3.Columns.Add("5dt",
                typeof(bool));

            // Here 1dt, 2dt and 3dt are all enabled, so parsing this table would yield three
            // dimension lines.
            row = dataTable3.NewRow();
            row["Dimensioning Element"] = "";
            row["1dt"] = true;
            row["2dt"] = true;
            row["3dt"] = true;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable3.Rows.Add(row);

            row = dataTable3.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueWalls");
            row["1dt"] = true;
            row["2dt"] = true;
            row["3dt"] = true;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable3.Rows.Add(row);

            row = dataTable3.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueWallEnds");
            row["1dt"] = false;
            row["2dt"] = true;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable3.Rows.Add(row);

            row = dataTable3.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueIntersectingWalls");
            row["1dt"] = false;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable3.Rows.Add(row);

            row = dataTable3.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueOpenings");
            row["1dt"] = true;
            row["2dt"] = false;
            row["3dt"] = false;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable3.Rows.Add(row);

            row = dataTable3.NewRow();
            row["Dimensioning Element"] = Localization.GetString("rowValueGrids");
            row["1dt"] = false;
            row["2dt"] = false;
            row["3dt"] = true;
            row["4dt"] = false;
            row["5dt"] = false;
            dataTable3.Rows.Add(row);

            dataTable3.TableName = "External Walls (Outside Dimensioning)";
            dataTable3.DisplayExpression = "4.921259842515";
            dataTable3.Prefix = "true";
            dataTable3.Namespace = "49.21259842515";

            ds.Tables.Add(dataTable);
            ds.Tables.Add(dataTable2);
            ds.Tables.Add(dataTable3);

            // The first table's name is recorded as the default, so
            // GetDefaultDimensionLineTableFromXML reads "Grids&Walls".
            DataSetSerializationInfo dssi = new DataSetSerializationInfo(ds, dataTable.TableName);
            // One entry is added per table; these unnamed entries are in table order.
            dssi.filteringCategories.Add(new FilteringCategories(true, true, true));
            dssi.filteringCategories.Add(new FilteringCategories(true, true, true));
            dssi.filteringCategories.Add(new FilteringCategories(true, true, true));

            // These entries carry the table names, so they can be matched to tables by name
            // instead of position.
            dssi.filteringCategoriesAndName.Add(new FilteringCategoriesAndName(false, false, false, "Grids&Walls"));
            dssi.filteringCategoriesAndName.Add(new FilteringCategoriesAndName(false, false, false, "Walls (Internal Dimensioning)"));
            dssi.filteringCategoriesAndName.Add(new FilteringCategoriesAndName(true, true, true, "External Walls (Outside Dimensioning)"));

            // selectingWidth is listed in a different order from the tables, so lookups such as
            // GetByNameWidth must go by name.
            dssi.selectingWidth.Add(new SelectWidthAndName(328.083989501, "External Walls (Outside Dimensioning)"));
            dssi.selectingWidth.Add(new SelectWidthAndName(328.083989501, "Walls (Internal Dimensioning)"));
            dssi.selectingWidth.Add(new SelectWidthAndName(328.083989501, "Grids&Walls"));

            // Each table records the active document's current length unit at the time the file is
            // written.
            dssi.unitTypes.Add(GetCurrentUnitType());
            dssi.unitTypes.Add(GetCurrentUnitType());
            dssi.unitTypes.Add(GetCurrentUnitType());

            // Written to the same file name that GetDefaultDimensionLineTableFromXML deserializes.
            AppDomainUtils.ApplicationData.SerializeXml(dssi, PreselectedWallDimensioningXML.xmlFileName);
        }

        /// <summary>
        /// Returns the unit in which the active document's project units format lengths.
        /// </summary>
        private ForgeTypeId GetCurrentUnitType()
        {
            return _uiApp.ActiveUIDocument.Document.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
        }

        /// <summary>
        /// Returns the first entry whose name exactly matches p, using a case-sensitive comparison.
        /// If none matches, it falls back to the list's first entry, so an empty list throws
        /// instead of returning null.
        /// </summary>
        private SelectWidthAndName GetByNameWidth(string p, List<SelectWidthAndName> fca)
        {
            foreach (SelectWidthAndName fc in fca)
            {
                if (fc.name == p)
                {
                    return fc;
                }
            }
            return fca[0];
        }
    }
}
