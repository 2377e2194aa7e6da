/*
 * Finds how walls meet at their ends through the join lists on each wall's LocationCurve, builds
 * offset lines one unit to one side, and writes the default dimensioning presets. The end-join
 * tests read get_ElementsAtJoin(0) or get_ElementsAtJoin(1). The wall pickers combine those tests
 * with Core.Hellper.IsWallValid and IsUpright on location lines. When several walls qualify, the
 * pickers keep only those visible in the active view. The offset helpers choose X or Y from
 * whether two points share that coordinate. InitalizeDefaultConfiguration builds one DataTable per
 * preset, adds four bool columns, flags rows by category through the Fill methods and persists the
 * tables as a DataSet.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrinoNo.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns the wall joined at end 0 of theOneWall for which IsUpright is false, taken from
        /// the joinedWalls that also pass IsWallValid. A single match is returned directly. With
        /// two or more matches, only those visible in the active view are kept and the first of
        /// them is returned. Several matches with none visible give null, as does no match at all.
        /// </summary>
        private Wall ConnectingByEndsList0WallNotPerpendicullary(Wall theOneWall, List<Wall> joinedWalls)
        {
            // Candidates keep the order of joinedWalls, and that order decides which visible wall
            // is picked first.
            var wallList = new List<Wall>();
            var locationLineFromWall = GetLocationLineFromWall(theOneWall);
            foreach (var item in joinedWalls)
                if (ConnectingByEnds0Wall(theOneWall, item))
                    if (Core.Hellper.IsWallValid(item))
                        if (!IsUpright(locationLineFromWall, LocationUtils.GetLocationCurveCurve(item) as Line))
                            wallList.Add(item);

            // A lone candidate is returned even if it is hidden in the active view; visibility is
            // only consulted when choosing among several.
            if (wallList.Count == 1) return wallList[0];

            if (wallList.Count > 0)
            {
                // Walls are upcast to Element for the visibility helper, and the first element it
                // returns is cast back to Wall.
                var elements = IsElementVisibleInView(_uiApp.ActiveUIDocument.Document,
                    _uiApp.ActiveUIDocument.Document.ActiveView, wallList.Cast<Element>().ToList());
                if (elements.Count != 0) return (Wall) elements[0];
            }

            return null;
        }

        /// <summary>
        /// Same selection as ConnectingByEndsList0WallNotPerpendicullary, but it looks at end 1 of
        /// theOneWall and keeps only walls for which IsUpright is true.
        /// </summary>
        private Wall ConnectingByEndsList1Wall(Wall theOneWall, List<Wall> joinedWalls)
        {
            var wallList = new List<Wall>();
            var locationLineFromWall = GetLocationLineFromWall(theOneWall);
            foreach (var item in joinedWalls)
                if (ConnectingByEnds1Wall(theOneWall, item))
                    if (Core.Hellper.IsWallValid(item))
                        if (IsUpright(locationLineFromWall, LocationUtils.GetLocationCurveCurve(item) as Line))
                            wallList.Add(item);

            if (wallList.Count == 1) return wallList[0];

            if (wallList.Count > 0)
            {
                var elements = IsElementVisibleInView(_uiApp.ActiveUIDocument.Document,
                    _uiApp.ActiveUIDocument.Document.ActiveView, wallList.Cast<Element>().ToList());
                if (elements.Count != 0) return (Wall) elements[0];
            }

            return null;
        }

        /// <summary>
        /// End-1 counterpart of ConnectingByEndsList0WallNotPerpendicullary: walls joined at end 1
        /// of theOneWall for which IsUpright is false. The result is resolved the same way: one
        /// match, else the first visible match, else null.
        /// </summary>
        private Wall ConnectingByEndsList1WallNotPerpendicullary(Wall theOneWall, List<Wall> joinedWalls)
        {
            var wallList = new List<Wall>();
            var locationLineFromWall = GetLocationLineFromWall(theOneWall);
            foreach (var item in joinedWalls)
                if (ConnectingByEnds1Wall(theOneWall, item))
                    if (Core.Hellper.IsWallValid(item))
                        if (!IsUpright(locationLineFromWall, LocationUtils.GetLocationCurveCurve(item) as Line))
                            wallList.Add(item);

            if (wallList.Count == 1) return wallList[0];

            if (wallList.Count > 0)
            {
                var elements = IsElementVisibleInView(_uiApp.ActiveUIDocument.Document,
                    _uiApp.ActiveUIDocument.Document.ActiveView, wallList.Cast<Element>().ToList());
                if (elements.Count != 0) return (Wall) elements[0];
            }

            return null;
        }

        /// <summary>
        /// True as soon as any wall in joinedWalls is listed at end 0 of theOneWall, and false for
        /// an empty list. No validity or angle test is applied here, unlike in the pickers.
        /// </summary>
        private bool ConnectingByEndsList0(Wall theOneWall, List<Wall> joinedWalls)
        {
            foreach (var item in joinedWalls)
                if (ConnectingByEnds0Wall(theOneWall, item))
                    return true;

            return false;
        }

        /// <summary>
        /// End-1 version of ConnectingByEndsList0.
        /// </summary>
        private bool ConnectingByEndsList1(Wall theOneWall, List<Wall> joinedWalls)
        {
            foreach (var item in joinedWalls)
                if (ConnectingByEnds1Wall(theOneWall, item))
                    return true;

            return false;
        }

        /// <summary>
        /// Writes into int1 and int2 copies of xYZ and xYZ2 moved one unit toward negative X or
        /// negative Y; whatever int1 and int2 held on entry is ignored. Equal X means the segment
        /// runs along Y, so it moves in X; equal Y moves it in Y. For example, (2,0,0) and (2,5,0)
        /// become (1,0,0) and (1,5,0).
        /// </summary>
        private void FixShiftedToSideLinePoints(XYZ xYZ, XYZ xYZ2, ref XYZ int1, ref XYZ int2)
        {
            XYZ xYZ3 = null;
            XYZ xYZ4 = null;
            if (IsXEqual(xYZ, xYZ2))
            {
                xYZ3 = new XYZ(xYZ.X - 1.0, xYZ.Y, xYZ.Z);
                xYZ4 = new XYZ(xYZ2.X - 1.0, xYZ2.Y, xYZ2.Z);
            }

            // This test runs after the X test and overwrites its result, so two points equal in
            // both X and Y are moved in Y.
            if (IsYEqual(xYZ, xYZ2))
            {
                xYZ3 = new XYZ(xYZ.X, xYZ.Y - 1.0, xYZ.Z);
                xYZ4 = new XYZ(xYZ2.X, xYZ2.Y - 1.0, xYZ2.Z);
            }

            // When neither coordinate matches, the segment is slanted and still gets the X shift.
            // The gap between the two parallel lines is then less than one unit, about 0.71 for a
            // 45° segment.
            if (xYZ3 == null && xYZ4 == null)
            {
                xYZ3 = new XYZ(xYZ.X - 1.0, xYZ.Y, xYZ.Z);
                xYZ4 = new XYZ(xYZ2.X - 1.0, xYZ2.Y, xYZ2.Z);
            }

            int1 = xYZ3;
            int2 = xYZ4;
        }

        /// <summary>
        /// Mirror of FixShiftedToSideLinePoints that moves the points one unit toward positive X or
        /// positive Y under the same axis rules. For example, (2,0,0) and (2,5,0) become (3,0,0)
        /// and (3,5,0).
        /// </summary>
        private void FixShiftedToSideLinePointsPlius(XYZ xYZ, XYZ xYZ2, ref XYZ int1, ref XYZ int2)
        {
            XYZ xYZ3 = null;
            XYZ xYZ4 = null;
            if (IsXEqual(xYZ, xYZ2))
            {
                xYZ3 = new XYZ(xYZ.X + 1.0, xYZ.Y, xYZ.Z);
                xYZ4 = new XYZ(xYZ2.X + 1.0, xYZ2.Y, xYZ2.Z);
            }

            if (IsYEqual(xYZ, xYZ2))
            {
                xYZ3 = new XYZ(xYZ.X, xYZ.Y + 1.0, xYZ.Z);
                xYZ4 = new XYZ(xYZ2.X, xYZ2.Y + 1.0, xYZ2.Z);
            }

            if (xYZ3 == null && xYZ4 == null)
            {
                xYZ3 = new XYZ(xYZ.X + 1.0, xYZ.Y, xYZ.Z);
                xYZ4 = new XYZ(xYZ2.X + 1.0, xYZ2.Y, xYZ2.Z);
            }

            int1 = xYZ3;
            int2 = xYZ4;
        }

        /// <summary>
        /// Builds a bound line through myLp and myLp1 after moving both one unit toward positive X
        /// or positive Y. Unlike the Fix methods, the axis comes from the form fields _startPoint
        /// and _endPoint, not from the given points, so those fields must be set before the call.
        /// Both points move by the same vector, so the new line is parallel to the input segment
        /// and the same length.
        /// </summary>
        private Line CreateShiftedToSideLine(XYZ myLp, XYZ myLp1)
        {
            XYZ xYZ = null;
            XYZ xYZ2 = null;
            if (IsXEqual(_startPoint, _endPoint))
            {
                xYZ = new XYZ(myLp.X + 1.0, myLp.Y, myLp.Z);
                xYZ2 = new XYZ(myLp1.X + 1.0, myLp1.Y, myLp1.Z);
            }

            // The Y test runs second, so it wins when _startPoint and _endPoint match in both X
            // and Y.
            if (IsYEqual(_startPoint, _endPoint))
            {
                xYZ = new XYZ(myLp.X, myLp.Y + 1.0, myLp.Z);
                xYZ2 = new XYZ(myLp1.X, myLp1.Y + 1.0, myLp1.Z);
            }

            // Fallback when _startPoint and _endPoint differ in both X and Y.
            if (xYZ == null && xYZ2 == null)
            {
                xYZ = new XYZ(myLp.X + 1.0, myLp.Y, myLp.Z);
                xYZ2 = new XYZ(myLp1.X + 1.0, myLp1.Y, myLp1.Z);
            }

            return LineUtils.NewLineBound(xYZ, xYZ2);
        }

        /// <summary>
        /// Negative-direction twin of CreateShiftedToSideLine. With a reference segment that runs
        /// along Y, myLp (4,1,0) and myLp1 (4,6,0) give a line from (3,1,0) to (3,6,0).
        /// </summary>
        private Line CreateShiftedToSideLineMinus(XYZ myLp, XYZ myLp1)
        {
            XYZ xYZ = null;
            XYZ xYZ2 = null;
            if (IsXEqual(_startPoint, _endPoint))
            {
                xYZ = new XYZ(myLp.X - 1.0, myLp.Y, myLp.Z);
                xYZ2 = new XYZ(myLp1.X - 1.0, myLp1.Y, myLp1.Z);
            }

            if (IsYEqual(_startPoint, _endPoint))
            {
                xYZ = new XYZ(myLp.X, myLp.Y - 1.0, myLp.Z);
                xYZ2 = new XYZ(myLp1.X, myLp1.Y - 1.0, myLp1.Z);
            }

            if (xYZ == null && xYZ2 == null)
            {
                xYZ = new XYZ(myLp.X - 1.0, myLp.Y, myLp.Z);
                xYZ2 = new XYZ(myLp1.X - 1.0, myLp1.Y, myLp1.Z);
            }

            return LineUtils.NewLineBound(xYZ, xYZ2);
        }

        /// <summary>
        /// True when, for some end of each wall, the two join lists share an element; entries in
        /// wall0's list equal to wall0 are skipped. All four pairings of ends are tried, so a
        /// common element at any ends counts, whether or not it is a wall.
        /// </summary>
        private bool ConnectingByEnds(Wall wall0, Wall wall1)
        {
            // These direct casts throw InvalidCastException if either wall's Location is not a
            // LocationCurve.
            var locationCurve = (LocationCurve) wall0.Location;
            var locationCurve2 = (LocationCurve) wall1.Location;
            for (var i = 0; i < 2; i++)
            {
                var elementArray = locationCurve.get_ElementsAtJoin(i);
                for (var j = 0; j < 2; j++)
                {
                    var elementArray2 = locationCurve2.get_ElementsAtJoin(j);
                    foreach (Element item in elementArray)
                    {
                        if (item.Id == wall0.Id)
                            continue;

                        foreach (Element item2 in elementArray2)
                            if (item.Id == item2.Id)
                                return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The result depends only on wall0's join lists: true when wall1 is listed at either end
        /// of wall0, after skipping entries equal to wall0.
        /// </summary>
        private bool ConnectingByEndsOwn(Wall wall0, Wall wall1)
        {
            var locationCurve = (LocationCurve) wall0.Location;
            var locationCurve2 = (LocationCurve) wall1.Location;
            for (var i = 0; i < 2; i++)
            {
                var elementArray = locationCurve.get_ElementsAtJoin(i);
                for (var j = 0; j < 2; j++)
                {
                    var elementArray2 = locationCurve2.get_ElementsAtJoin(j);
                    foreach (Element item in elementArray)
                    {
                        if (item.Id == wall0.Id)
                            continue;

                        if (item.Id == wall1.Id) return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when wall1 is listed in the join list at end 0 of wall0. wall1's own joins are
        /// never read, so the relation is one-sided and swapping the arguments can change the
        /// answer.
        /// </summary>
        private bool ConnectingByEnds0Wall(Wall wall0, Wall wall1)
        {
            var locationCurve = (LocationCurve) wall0.Location;
            var locationCurve2 = (LocationCurve) wall1.Location;
            var elementArray = locationCurve.get_ElementsAtJoin(0);
            for (var i = 0; i < 2; i++)
            foreach (Element item in elementArray)
            {
                if (item.Id == wall0.Id)
                    continue;

                if (item.Id == wall1.Id) return true;
            }

            return false;
        }

        /// <summary>
        /// End-1 counterpart of ConnectingByEnds0Wall.
        /// </summary>
        private bool ConnectingByEnds1Wall(Wall wall0, Wall wall1)
        {
            var locationCurve = (LocationCurve) wall0.Location;
            var locationCurve2 = (LocationCurve) wall1.Location;
            var elementArray = locationCurve.get_ElementsAtJoin(1);
            for (var i = 0; i < 2; i++)
            foreach (Element item in elementArray)
            {
                if (item.Id == wall0.Id)
                    continue;

                if (item.Id == wall1.Id) return true;
            }

            return false;
        }

        /// <summary>
        /// True when the end-0 join list of wall0 holds at least one element other than wall0 and
        /// either end of wall1 lists wall0. The element found at wall0's end 0 need not be wall1.
        /// </summary>
        private bool ConnectingByEnds0(Wall wall0, Wall wall1)
        {
            var locationCurve = (LocationCurve) wall0.Location;
            var locationCurve2 = (LocationCurve) wall1.Location;
            var elementArray = locationCurve.get_ElementsAtJoin(0);
            for (var i = 0; i < 2; i++)
            {
                var elementArray2 = locationCurve2.get_ElementsAtJoin(i);
                foreach (Element item in elementArray)
                    foreach (Element item2 in elementArray2)
                    {
                        // This skip only controls whether the inner scan runs: if wall0's end-0
                        // list holds nothing but wall0, the result is false even when wall1 lists
                        // wall0.
                        if (item.Id == wall0.Id)
                            continue;

                        if (item2.Id == wall0.Id) return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// End-1 version of ConnectingByEnds0, reading wall0's end-1 join list.
        /// </summary>
        private bool ConnectingByEnds1(Wall wall0, Wall wall1)
        {
            var locationCurve = (LocationCurve) wall0.Location;
            var locationCurve2 = (LocationCurve) wall1.Location;
            var elementArray = locationCurve.get_ElementsAtJoin(1);
            for (var i = 0; i < 2; i++)
            {
                var elementArray2 = locationCurve2.get_ElementsAtJoin(i);
                foreach (Element item in elementArray)
                    foreach (Element item2 in elementArray2)
                    {
                        if (item.Id == wall0.Id)
                            continue;

                        if (item2.Id == wall0.Id) return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// Keeps only the Wall instances, in input order, and drops other element types; an empty
        /// input gives an empty list.
        /// </summary>
        private List<Wall> GetAllWallsFromElementsList(IList<Element> intersectingElements)
        {
            var list = new List<Wall>();
            foreach (var item in intersectingElements)
                if (item is Wall wall)
                    list.Add(wall);

            return list;
        }

        /// <summary>
        /// True when wall1 is listed at either end of wall0's location curve and IsUpright holds
        /// for their location lines. Equal ids return false at once, so a wall never counts as
        /// joined to itself.
        /// </summary>
        private bool IsWallJoinedWithWall90Degr(Wall wall0, Wall wall1)
        {
            if (wall0.Id == wall1.Id) return false;

            var locationCurve = (LocationCurve) wall0.Location;
            for (var i = 0; i < 2; i++)
            {
                var elementArray = locationCurve.get_ElementsAtJoin(i);
                foreach (Element item in elementArray)
                    if (item.Id == wall1.Id)
                        if (item is Wall)
                        {
                            // Both location lines are fetched only after wall1 is found in a join
                            // list, and again for each matching entry.
                            var locationLineFromWall = GetLocationLineFromWall(wall0);
                            var locationLineFromWall2 = GetLocationLineFromWall(wall1);
                            if (IsUpright(locationLineFromWall, locationLineFromWall2))
                                return true;
                        }
            }

            return false;
        }

        /// <summary>
        /// Join test without the angle condition: wall1 listed at either end of wall0, with same-id
        /// pairs rejected.
        /// </summary>
        private bool IsWallJoinedWithWall(Wall wall0, Wall wall1)
        {
            if (wall0.Id == wall1.Id) return false;

            var locationCurve = (LocationCurve) wall0.Location;
            for (var i = 0; i < 2; i++)
            {
                var elementArray = locationCurve.get_ElementsAtJoin(i);
                foreach (Element item in elementArray)
                    if (item.Id == wall1.Id)
                        return true;
            }

            return false;
        }

        /// <summary>
        /// Collects the walls in allWalls whose own join lists name masterWall; each test reads the
        /// candidate's joins, not masterWall's. masterWall itself is left out by the id check if it
        /// appears in allWalls.
        /// </summary>
        private List<Wall> FindWallsJoinedWithWall(Wall masterWall, List<Wall> allWalls)
        {
            var list = new List<Wall>();
            foreach (var allWall in allWalls)
                if (IsWallJoinedWithWall(allWall, masterWall))
                    list.Add(allWall);

            return list;
        }

        /// <summary>
        /// Same scan as FindWallsJoinedWithWall, but each candidate must also pass IsUpright
        /// against masterWall through IsWallJoinedWithWall90Degr.
        /// </summary>
        private List<Wall> FindWallsJoinedWithWall90Degr(Wall masterWall, List<Wall> allWalls)
        {
            var list = new List<Wall>();
            foreach (var allWall in allWalls)
                if (IsWallJoinedWithWall90Degr(allWall, masterWall))
                    list.Add(allWall);

            return list;
        }

        /// <summary>
        /// Builds the default presets and persists them. A "de" language result gives two tables:
        /// grids, and walls with structure. Any other result gives four tables: grids, walls with
        /// ducts, walls with pipes, and walls with structural framing. Each table starts from
        /// getDimensionsDataTable, gains four bool columns, and has its rows flagged by category
        /// through a Fill method before it joins the DataSet.
        /// </summary>
        public void InitalizeDefaultConfiguration()
        {
            var desiredLanguage =
                BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage(Ac.Mui.Localization.Language);
            if (desiredLanguage == "de")
            {
                var dimensionCategorysList = new DimensionCategorysList();
                var dimCatList = dimensionCategorysList.getDimensionCategorysList();
                var dimensionsDataTable = dimensionCategorysList.getDimensionsDataTable(dimCatList, _uiApp);
                // The four flag columns get localized headers. The Fill methods write them by
                // index 2 to 5, which lines up only if getDimensionsDataTable returns exactly two
                // columns ahead of them.
                dimensionsDataTable.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderAutoDimension"),
                    typeof(bool));
                dimensionsDataTable.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderBetweenElements"),
                    typeof(bool));
                dimensionsDataTable.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderOnOuterFaces"),
                    typeof(bool));
                dimensionsDataTable.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderCenterLine"), typeof(bool));
                // Fill must run after the columns exist; assigning row[2] to row[5] on a narrower
                // table throws.
                FillGrids(ref dimensionsDataTable);
                // Each preset calls getDimensionsDataTable again instead of reusing the first
                // table, so its flags are set independently.
                var dimensionsDataTable2 = dimensionCategorysList.getDimensionsDataTable(dimCatList, _uiApp);
                dimensionsDataTable2.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderAutoDimension"),
                    typeof(bool));
                dimensionsDataTable2.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderBetweenElements"),
                    typeof(bool));
                dimensionsDataTable2.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderOnOuterFaces"),
                    typeof(bool));
                dimensionsDataTable2.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderCenterLine"), typeof(bool));
                FillWallsAndStructure(ref dimensionsDataTable2);
                var dataSet = new DataSet();
                // Table names identify the presets inside the DataSet, and DataSet.Tables.Add
                // rejects a second table with the same name.
                dimensionsDataTable.TableName = "Raster";
                dimensionsDataTable.DisplayExpression = "true";
                dataSet.Tables.Add(dimensionsDataTable);
                dimensionsDataTable2.TableName = "Wände & Tragwerk";
                dimensionsDataTable2.DisplayExpression = "true";
                dataSet.Tables.Add(dimensionsDataTable2);
                // The constructor receives the DataSet and the name of one of its tables.
                var dataSetSerializationInfo = new DataSetSerializationInfo(dataSet, "Raster");
                // oneDimensionLine and filteringCategories each get one entry per table, in the
                // order the tables were added. Adding or removing a preset needs a matching change
                // in both lists.
                dataSetSerializationInfo.oneDimensionLine.Add(true);
                dataSetSerializationInfo.oneDimensionLine.Add(true);
                dataSetSerializationInfo.filteringCategories.Add(new FilteringCategories(false, false, false));
                dataSetSerializationInfo.filteringCategories.Add(new FilteringCategories(true, false, true));
                // The current state of checkBoxKilnoti is stored along with the presets.
                dataSetSerializationInfo.Kilnoti = checkBoxKilnoti.Checked;
                // Persist runs only after every table and every per-table list has been filled.
                dataSetSerializationInfo.Persist();
            }
            else
            {
                var dimensionCategorysList = new DimensionCategorysList();
                var dimCatList = dimensionCategorysList.getDimensionCategorysList();
                var dimensionsDataTable = dimensionCategorysList.getDimensionsDataTable(dimCatList, _uiApp);
                dimensionsDataTable.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderAutoDimension"),
                    typeof(bool));
                dimensionsDataTable.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderBetweenElements"),
                    typeof(bool));
                dimensionsDataTable.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderOnOuterFaces"),
                    typeof(bool));
                dimensionsDataTable.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderCenterLine"), typeof(bool));
                FillGrids(ref dimensionsDataTable);
                var dimensionsDataTable2 = dimensionCategorysList.getDimensionsDataTable(dimCatList, _uiApp);
                dimensionsDataTable2.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderAutoDimension"),
                    typeof(bool));
                dimensionsDataTable2.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderBetweenElements"),
                    typeof(bool));
                dimensionsDataTable2.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderOnOuterFaces"),
                    typeof(bool));
                dimensionsDataTable2.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderCenterLine"), typeof(bool));
                // Ducts preset: walls and duct runs are flagged, and everything else is cleared.
                FillWallsAndDucts(ref dimensionsDataTable2);
                var dimensionsDataTable3 = dimensionCategorysList.getDimensionsDataTable(dimCatList, _uiApp);
                dimensionsDataTable3.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderAutoDimension"),
                    typeof(bool));
                dimensionsDataTable3.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderBetweenElements"),
                    typeof(bool));
                dimensionsDataTable3.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderOnOuterFaces"),
                    typeof(bool));
                dimensionsDataTable3.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderCenterLine"), typeof(bool));
                // Pipes preset, built the same way but filled by FillWallsAndPipes.
                FillWallsAndPipes(ref dimensionsDataTable3);
                var dimensionsDataTable4 = dimensionCategorysList.getDimensionsDataTable(dimCatList, _uiApp);
                dimensionsDataTable4.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderAutoDimension"),
                    typeof(bool));
                dimensionsDataTable4.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderBetweenElements"),
                    typeof(bool));
                dimensionsDataTable4.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderOnOuterFaces"),
                    typeof(bool));
                dimensionsDataTable4.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderCenterLine"), typeof(bool));
                // Framing preset, filled by FillWallsAndStrFraming, which also flags floors.
                FillWallsAndStrFraming(ref dimensionsDataTable4);
                var dataSet = new DataSet();
                dimensionsDataTable.TableName = "Grids";
                dimensionsDataTable.DisplayExpression = "true";
                dataSet.Tables.Add(dimensionsDataTable);
                dimensionsDataTable2.TableName = "Walls&Ducts";
                dimensionsDataTable2.DisplayExpression = "true";
                dataSet.Tables.Add(dimensionsDataTable2);
                dimensionsDataTable3.TableName = "Walls&Pipes";
                dimensionsDataTable3.DisplayExpression = "true";
                dataSet.Tables.Add(dimensionsDataTable3);
                dimensionsDataTable4.TableName = "Walls&Framing";
                dimensionsDataTable4.DisplayExpression = "true";
                dataSet.Tables.Add(dimensionsDataTable4);
                // This branch names the framing table, while the "de" branch names its grids
                // table.
                var dataSetSerializationInfo = new DataSetSerializationInfo(dataSet, "Walls&Framing");
                dataSetSerializationInfo.oneDimensionLine.Add(true);
                dataSetSerializationInfo.oneDimensionLine.Add(true);
                dataSetSerializationInfo.oneDimensionLine.Add(true);
                dataSetSerializationInfo.oneDimensionLine.Add(true);
                // Four entries, one per table in the order Grids, Walls&Ducts, Walls&Pipes,
                // Walls&Framing.
                dataSetSerializationInfo.filteringCategories.Add(new FilteringCategories(false, false, false));
                dataSetSerializationInfo.filteringCategories.Add(new FilteringCategories(true, true, false));
                dataSetSerializationInfo.filteringCategories.Add(new FilteringCategories(true, true, false));
                dataSetSerializationInfo.filteringCategories.Add(new FilteringCategories(true, false, true));
                dataSetSerializationInfo.Kilnoti = checkBoxKilnoti.Checked;
                dataSetSerializationInfo.Persist();
            }
        }

        /// <summary>
        /// Sets all four flag columns on every row. Walls, columns and structural columns get flags
        /// 2 and 4 on. Structural framing gets flags 2 and 5 on, and every other category is all
        /// false. Every path assigns all four cells, so no flag is left unset.
        /// </summary>
        private void FillWallsAndStructure(ref DataTable dtWallsAndStructure)
        {
            foreach (DataRow row in dtWallsAndStructure.Rows)
            {
                // row[0] must hold a boxed int; unboxing any other type, including DBNull, throws
                // InvalidCastException.
                if ((int) row[0] == (int) BuiltInCategory.OST_Walls ||
                    (int) row[0] == (int) BuiltInCategory.OST_Columns ||
                    (int) row[0] == (int) BuiltInCategory.OST_StructuralColumns ||
                    (int) row[0] == (int) BuiltInCategory.OST_StructuralFraming)
                {
                    // Framing is tested inside the wider branch and leaves through continue before
                    // the wall-style flags below are written.
                    if ((int) row[0] == (int) BuiltInCategory.OST_StructuralFraming)
                    {
                        row[2] = true;
                        row[3] = false;
                        row[4] = false;
                        row[5] = true;
                        continue;
                    }

                    row[2] = true;
                    row[3] = false;
                    row[4] = true;
                    row[5] = false;
                }
                else
                {
                    row[2] = false;
                    row[3] = false;
                    row[4] = false;
                    row[5] = false;
                }
            }
        }

        /// <summary>
        /// Framing preset: walls and floors get flags 2 and 4, structural framing gets flags 2 and
        /// 5, and everything else is false. Each check ends in continue, so only matching rows skip
        /// the final clearing.
        /// </summary>
        private void FillWallsAndStrFraming(ref DataTable dtWallsAndPipes)
        {
            foreach (DataRow row in dtWallsAndPipes.Rows)
            {
                if ((int) row[0] == (int) BuiltInCategory.OST_Walls)
                {
                    row[2] = true;
                    row[3] = false;
                    row[4] = true;
                    row[5] = false;
                    continue;
                }

                if ((int) row[0] == (int) BuiltInCategory.OST_StructuralFraming)
                {
                    row[2] = true;
                    row[3] = false;
                    row[4] = false;
                    row[5] = true;
                    continue;
                }

                if ((int) row[0] == (int) BuiltInCategory.OST_Floors)
                {
                    row[2] = true;
                    row[3] = false;
                    row[4] = true;
                    row[5] = false;
                    continue;
                }

                row[2] = false;
                row[3] = false;
                row[4] = false;
                row[5] = false;
            }
        }

        /// <summary>
        /// Pipes preset: walls and pipe curves get flags 2 and 4 on, and every other row is all
        /// false.
        /// </summary>
        private void FillWallsAndPipes(ref DataTable dtWallsAndPipes)
        {
            foreach (DataRow row in dtWallsAndPipes.Rows)
            {
                if ((int) row[0] == (int) BuiltInCategory.OST_Walls ||
                    (int) row[0] == (int) BuiltInCategory.OST_PipeCurves)
                {
                    row[2] = true;
                    row[3] = false;
                    row[4] = true;
                    row[5] = false;
                    continue;
                }

                row[2] = false;
                row[3] = false;
                row[4] = false;
                row[5] = false;
            }
        }

        /// <summary>
        /// Ducts preset, following the same pattern with duct curves in place of pipes.
        /// </summary>
        private void FillWallsAndDucts(ref DataTable dtWallsAndDucts)
        {
            foreach (DataRow row in dtWallsAndDucts.Rows)
            {
                if ((int) row[0] == (int) BuiltInCategory.OST_Walls ||
                    (int) row[0] == (int) BuiltInCategory.OST_DuctCurves)
                {
                    row[2] = true;
                    row[3] = false;
                    row[4] = true;
                    row[5] = false;
                    continue;
                }

                row[2] = false;
                row[3] = false;
                row[4] = false;
                row[5] = false;
            }
        }

        /// <summary>
        /// Grids preset: only grid rows are flagged, with 2 and 5 on, which marks the column under
        /// the columnHeaderCenterLine header rather than the one under columnHeaderOnOuterFaces.
        /// Every other category is cleared.
        /// </summary>
        private void FillGrids(ref DataTable dtGrids)
        {
            foreach (DataRow row in dtGrids.Rows)
            {
                if ((int) row[0] == (int) BuiltInCategory.OST_Grids)
                {
                    row[2] = true;
                    row[3] = false;
                    row[4] = false;
                    row[5] = true;
                    continue;
                }

                row[2] = false;
                row[3] = false;
                row[4] = false;
                row[5] = false;
            }
        }
    }
}
