/*
 * Builds Revit dimension chains for the walls held in multipleWallList, driven by per-group
 * settings read from an XML-serialized DataSet or from unsaved settings passed in by the caller.
 * The entry method first settles the settings: offsets, the join flag and a length value. It then
 * reorders multipleWallList along X or Y through SortMultipleWallsList. For each settings group it
 * collects dimensioned elements wall by wall and hands them, with wall-end references and a group
 * index, to InsertDimensionsForMultipleWallsFromXML. The separated-insert method instead draws two
 * parallel chains, one for wall references and one for grids and wall ends, spaced by the
 * dimension text size times the view scale.
 */
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.SmartDimensions.ElementOpenings;
using BrinoNo.Revit.SmartDimensions.Core;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;
using Wall = Autodesk.Revit.DB.Wall;
using int_ = System.Int32;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : Form
    {
        /// <summary>
        /// Runs one dimensioning pass per active settings group over every wall in
        /// multipleWallList. The getGrids and mode arguments are overwritten inside the group loop,
        /// and separateDimensionLines is forced to false when the settings table turns join off.
        /// The method also writes several form fields: _dimensionOffsetRvtUnits,
        /// useUserSelectedPoint and joinGridDimensions. It leaves multipleWallList reordered.
        /// </summary>
        public void MultipleWallsDimensionigFromXML(Dictionary<ElementId, DimensionCreationMode> dimInfo,
                                                    bool getGrids,
                                                    int_ mode,
                                                    bool getWallCenterLines,
                                                    bool separateDimensionLines,
                                                    bool removeGridDuplicates,
                                                    DataSetSerializationInfo unsavedSettings)
        {
            // Holds the DisplayExpression of the chosen settings table parsed as a number, and is
            // passed to every collection call below; it stays 0 when no settings table could be
            // read.
            double unsavedBoisLength = 0;
            // Loads the saved settings. If that yields null, a default configuration is written
            // through whichever UI application field is set, and the load is retried, so dssi can
            // still be null when neither field is set.
            var dssi = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            if (dssi == null)
            {
                if (_uiApp != null)
                {
                    WallDimensioningConfigurationForm.InitializeDefaultConfiguration(_uiApp);
                }
                else if (_uiAppStatic != null)
                {
                    WallDimensioningConfigurationForm.InitializeDefaultConfiguration(_uiAppStatic);
                }
                dssi = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            }
            // The list from the default table is read in every case, and the unsaved table below
            // replaces it when one is supplied.
            var dlsList = GetDimensionLineSettingsListFromDefaultTableXML(); //z xml

            // Unsaved settings replace the saved ones, and the line-settings list is taken from the
            // unsaved table, only when they hold at least one table.
            if (unsavedSettings != null && unsavedSettings.Ds.Tables.Count != 0)
            {
                dssi = unsavedSettings;

                dlsList = GetDimensionLineSettingsListFromUnsavedTable(unsavedSettings);

                // double.Parse throws when DisplayExpression is not a number in the current
                // culture, so that column must hold a plain numeric string.
                unsavedBoisLength = double.Parse(unsavedSettings.Ds.Tables[unsavedSettings.DefaultTableName].DisplayExpression);
                _dimensionOffsetRvtUnits = GetByNameWidth(unsavedSettings.DefaultTableName, unsavedSettings.dimensionOffsets).selectingWidth;

                useUserSelectedPoint = GetByNameUserSelectedPoint(unsavedSettings.DefaultTableName, unsavedSettings.userSelectedPoints);
            }

            // At this point dssi may already be the unsaved settings, so the offset, length and
            // point flag are read again from that same table; when dssi is null, the values set
            // above are kept.
            if (dssi != null)
            {
                // bool.Parse accepts only "True" or "False" (case-insensitive) and throws
                // otherwise, so Prefix must hold one of them.
                joinGridDimensions = bool.Parse(dssi.Ds.Tables[dssi.DefaultTableName].Prefix);

                if (!joinGridDimensions)
                {
                    separateDimensionLines = false;
                }

                _dimensionOffsetRvtUnits = GetByNameWidth(dssi.DefaultTableName, dssi.dimensionOffsets).selectingWidth;
                unsavedBoisLength = double.Parse(dssi.Ds.Tables[dssi.DefaultTableName].DisplayExpression);


                useUserSelectedPoint = GetByNameUserSelectedPoint(dssi.DefaultTableName, dssi.userSelectedPoints);
            }

            // A null list means no settings could be found at all; the user is warned and nothing
            // is dimensioned. An empty but non-null list passes this check and simply runs the
            // loop zero times.
            if (dlsList == null)
            {
                var message = Localization.GetString("messageNoDefaultPreselectedWallSettings");
                var caption = Localization.GetString("messageBoxCaptionMessage");
                var result = MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.OK)
                {
                    return;
                }
            }
            else
            {
                //nustatom masteriu rusiavimui
                SetSortByX();
                // Reorders multipleWallList along the chosen axis, so the per-wall lists built
                // below follow the wall order in the drawing.
                SortMultipleWallsList();

                //kiekvienam logical grupes nustatymui gaunam dimensingTableData
                int dimentionGroupIndex = 0;
                // Each settings entry is one dimension group with its own set of element kinds;
                // references are gathered afresh for every group.
                foreach (var dls in dlsList)
                {
                    mode = GetModeNumber(dls);
                    // The group's grid flag is passed to every collection call for this group.
                    getGrids = dls.grids;

                    List<List<DimensionedElement>> referenceList = new List<List<DimensionedElement>>();                    
                    List<List<DimensionedElement>> wallEndCornerReferenceListList = new List<List<DimensionedElement>>();
                    List<DimensionedElement> collectedDimensionElements1Wall = new List<DimensionedElement>();

                    int wallCount = multipleWallList.Count - 1;

                    // A group with none of these four kinds enabled gets a single mode-1 call on
                    // the first wall, whose result is not kept. For such a group referenceList
                    // stays empty, and only the wall-end lists reach insertion.
                    if (!dls.grids && !dls.intersectingWalls && !dls.openings && !dls.walls) //only wall ends
                    {
                        ApdorotiWallaXMLDELETE(multipleWallList[0], dimInfo, getGrids, 1, getWallCenterLines, separateDimensionLines, removeGridDuplicates, true, unsavedBoisLength, false, multipleWallList);
                    }

                    // With one wall, the collected list is added to referenceList as it is,
                    // because it is not reused.
                    if (multipleWallList.Count == 1) //vienos sienos dimensions
                    {
                        var dimensionElements = new List<DimensionedElement>();
                        if (dls.walls)
                        {
                            // The fourth argument selects what is collected: 1 for walls, 2 for
                            // openings, 3 for intersecting walls and 5 for grids. The multi-wall
                            // branch uses the same numbers.
                            dimensionElements = ApdorotiWallaXMLDELETE(multipleWallList[0], dimInfo, getGrids, 1, getWallCenterLines, separateDimensionLines, removeGridDuplicates, true, unsavedBoisLength, false, multipleWallList);
                            AppendDimensionedElementsToList(collectedDimensionElements1Wall, dimensionElements);
                        }

                        if (dls.openings)
                        {
                            var measureCenter = WallDimensioningConfigurationForm.GetMeasureOpeningCenter(dssi.DefaultTableName, dssi);
                            var measureSides = WallDimensioningConfigurationForm.GetMeasureOpeningSides(dssi.DefaultTableName, dssi);
                            // For openings, a first collection is made with the last flag set to
                            // true. ElementOpeningsCollector then measures the openings in the
                            // active view, and the merged result replaces the first list. Only the
                            // merged list is appended.
                            var firstTimeElementsToBeDimensioned = ApdorotiWallaXMLDELETE(multipleWallList[0], dimInfo, getGrids, 2, getWallCenterLines, separateDimensionLines, removeGridDuplicates, true, unsavedBoisLength, true, multipleWallList);
                            // These calls read _uiApp directly, so it must be set even when the
                            // settings were initialized through _uiAppStatic.
                            var wallAndOpeningDimensions = ElementOpeningsCollector.wallsDimensionedByOpenings(multipleWallList[0], measureCenter, measureSides, _uiApp.ActiveUIDocument.ActiveView);
                            dimensionElements = ElementOpeningsCollector.SyncDimensionedElementByOpenings(firstTimeElementsToBeDimensioned, wallAndOpeningDimensions, multipleWallList[0], _uiApp.ActiveUIDocument.ActiveView);
                            AppendDimensionedElementsToList(collectedDimensionElements1Wall, dimensionElements);
                        }

                        if (dls.intersectingWalls)
                        {
                            dimensionElements = ApdorotiWallaXMLDELETE(multipleWallList[0], dimInfo, getGrids, 3, getWallCenterLines, separateDimensionLines, removeGridDuplicates, true, unsavedBoisLength, false, multipleWallList);
                            AppendDimensionedElementsToList(collectedDimensionElements1Wall, dimensionElements);
                        }

                        //Grids
                        if (dls.grids)
                        {
                            dimensionElements = ApdorotiWallaXMLDELETE(multipleWallList[0], dimInfo, getGrids, 5, getWallCenterLines, separateDimensionLines, removeGridDuplicates, true, unsavedBoisLength, false, multipleWallList);
                            AppendDimensionedElementsToList(collectedDimensionElements1Wall, dimensionElements);
                        }

                        // Only non-empty lists are added, so referenceList can hold fewer entries
                        // than there are walls, while the wall-end list always gets one entry per
                        // wall.
                        if (collectedDimensionElements1Wall != null && collectedDimensionElements1Wall.Count != 0)
                        {
                            SortdimensionedElementList(ref collectedDimensionElements1Wall);
                            referenceList.Add(collectedDimensionElements1Wall);
                        }

                        // Wall-end references are gathered for every wall whatever the group's
                        // flags, so groups with wall ends enabled always have them available.
                        wallEndCornerReferenceListList.Add(GetWallEndsOrJoinedWallBothRef(multipleWallList[0]));
                    }
                    else //keliu sienu dimensions
                    {
                        for (int wallNumber = 0; wallNumber < multipleWallList.Count; wallNumber++)
                        {
                            var dimensionElements = new List<DimensionedElement>();
                            // One list object is reused for all walls and emptied at the start of
                            // each pass.
                            collectedDimensionElements1Wall.Clear();

                            if (dls.walls)
                            {
                                dimensionElements = ApdorotiWallaXMLDELETE(multipleWallList[wallNumber], dimInfo, getGrids, 1, getWallCenterLines, separateDimensionLines, removeGridDuplicates, true, unsavedBoisLength, false, multipleWallList);
                                AppendDimensionedElementsToList(collectedDimensionElements1Wall, dimensionElements);
                            }

                            if (dls.openings)
                            {
                                var measureCenter = WallDimensioningConfigurationForm.GetMeasureOpeningCenter(dssi.DefaultTableName, dssi);
                                var measureSides = WallDimensioningConfigurationForm.GetMeasureOpeningSides(dssi.DefaultTableName, dssi);
                                var firstTimeElementsToBeDimensioned = ApdorotiWallaXMLDELETE(multipleWallList[wallNumber], dimInfo, getGrids, 2, getWallCenterLines, separateDimensionLines, removeGridDuplicates, true, unsavedBoisLength, true, multipleWallList);
                                var wallAndOpeningDimensions = ElementOpeningsCollector.wallsDimensionedByOpenings(multipleWallList[wallNumber], measureCenter, measureSides, _uiApp.ActiveUIDocument.ActiveView);
                                dimensionElements = ElementOpeningsCollector.SyncDimensionedElementByOpenings(firstTimeElementsToBeDimensioned, wallAndOpeningDimensions, multipleWallList[wallNumber], _uiApp.ActiveUIDocument.ActiveView);
                                AppendDimensionedElementsToList(collectedDimensionElements1Wall, dimensionElements);
                            }

                            if (dls.intersectingWalls)
                            {
                                dimensionElements = ApdorotiWallaXMLDELETE(multipleWallList[wallNumber], dimInfo, getGrids, 3, getWallCenterLines, separateDimensionLines, removeGridDuplicates, true, unsavedBoisLength, false, multipleWallList);
                                AppendDimensionedElementsToList(collectedDimensionElements1Wall, dimensionElements);
                            }

                            if (dls.grids)
                            {
                                dimensionElements = ApdorotiWallaXMLDELETE(multipleWallList[wallNumber], dimInfo, getGrids, 5, getWallCenterLines, separateDimensionLines, removeGridDuplicates, true, unsavedBoisLength, false, multipleWallList);
                                AppendDimensionedElementsToList(collectedDimensionElements1Wall, dimensionElements);
                            }

                            if (collectedDimensionElements1Wall != null && collectedDimensionElements1Wall.Count != 0)
                            {
                                SortdimensionedElementList(ref collectedDimensionElements1Wall);
                                // ToList stores a copy. Without it every entry would be the same
                                // object, cleared on the next pass, and would end up holding only
                                // the last wall's elements.
                                referenceList.Add(collectedDimensionElements1Wall.ToList());
                            }
                            wallEndCornerReferenceListList.Add(GetWallEndsOrJoinedWallBothRef(multipleWallList[wallNumber]));
                        }
                    }

                    //for wall ends separate detection
                    mode = 0;
                    // A group made only of grids, with wall ends off, is inserted in mode 5 with
                    // duplicate grid lines removed from each wall's list; every other group is
                    // inserted in mode 0.
                    if (dls.grids && !dls.intersectingWalls && !dls.openings && !dls.wallEnds && !dls.walls) //Only gridLine Ends
                    {
                        mode = 5;
                        List<List<DimensionedElement>> ReturnThisList = new List<List<DimensionedElement>>();
                        foreach (var dEList in referenceList)
                        {
                            ReturnThisList.Add(RemoveGridDuplicatesLeaveOther(dEList)); //for grid ends we need to remove grid Line duplicates
                        }

                        referenceList = ReturnThisList;
                    }

                    // The group index is the insertion position of this group and is advanced only
                    // under the rules below.
                    InsertDimensionsForMultipleWallsFromXML(referenceList,
                                                            joinGridDimensions,
                                                            separateDimensionLines,
                                                            removeGridDuplicates,
                                                            wallEndCornerReferenceListList,
                                                            mode,
                                                            dimentionGroupIndex,
                                                            dls.wallEnds);
                    // The flag becomes true as soon as some list holds an element. When no list
                    // has elements and wall ends are off, the decrement cancels the increment that
                    // follows, so the next group reuses this index. For example, with three groups
                    // where the second yields nothing: indices 0, 1, 1.
                    if (referenceList.Count > 0)
                    {
                        var empty = false;
                        foreach (var lista in referenceList)
                        {
                            if (lista.Count > 0)
                            {
                                empty = true;
                                break;
                            }
                        }

                        if (!empty && !dls.wallEnds)
                        {
                            dimentionGroupIndex--;
                        }
                    }
                    else
                    {
                        if (!dls.wallEnds)
                        {
                            dimentionGroupIndex--;
                        }
                    }


                    // Advances the index for the next group; it is net unchanged when the branch
                    // above took one away.
                    dimentionGroupIndex++;
                }


            }
        }

        /// <summary>
        /// Returns the flag of the first entry whose name matches, or false when no entry matches;
        /// an empty list also gives false.
        /// </summary>
        private bool GetByNameUserSelectedPoint(string p, List<BoolAndName> list)
        {
            foreach (var item in list)
            {
                if (item.name == p)
                {
                    return item.userSelectedPoint;
                }
            }

            return false;
        }


        /// <summary>
        /// Turns the default table of the unsaved settings into one DimensionLineSettings per
        /// active column. Returns null when the settings object is null and an empty list when no
        /// column is active.
        /// </summary>
        private List<DimensionLineSettings> GetDimensionLineSettingsListFromUnsavedTable(DataSetSerializationInfo unsavedSettings)
        {
            var dlsList = new List<DimensionLineSettings>();

            DataView dataView = null;

            if (unsavedSettings != null)
            {
                // The table is looked up by DefaultTableName; the DefaultView is used only to get
                // back to that same table.
                dataView = unsavedSettings.Ds.Tables[unsavedSettings.DefaultTableName].DefaultView;
            }

            if (dataView == null)
            {
                return null;
            }
            else
            {
                DataTable dt = dataView.Table;

                foreach (DataColumn column in dt.Columns)
                {
                    // The first column is skipped; each later column describes one candidate
                    // group.
                    if (dt.Columns.IndexOf(column) != 0)
                    {
                        bool active = false;
                        DimensionLineSettings dls = null;

                        foreach (DataRow row in dt.Rows)
                        {
                            // Row 0 holds the column's on/off flag. A settings object is created
                            // only when it is true, so an inactive column never reads rows 1 to 5.
                            if ((int)dt.Rows.IndexOf(row) == 0)
                            {
                                active = (bool)row[column];
                                if (active)
                                {
                                    dls = new DimensionLineSettings();
                                }
                            }
                            else
                            {
                                // Rows 1 to 5 map in order to walls, wallEnds, intersectingWalls,
                                // openings and grids. The cast throws if a cell is not a bool. For
                                // example, a column holding true, true, false, false, true, false
                                // gives a group with walls and openings only.
                                if (active)
                                {
                                    if ((int)dt.Rows.IndexOf(row) == 1)
                                    {
                                        dls.walls = (bool)row[column];
                                    }

                                    if ((int)dt.Rows.IndexOf(row) == 2)
                                    {
                                        dls.wallEnds = (bool)row[column];
                                    }

                                    if ((int)dt.Rows.IndexOf(row) == 3)
                                    {
                                        dls.intersectingWalls = (bool)row[column];
                                    }

                                    if ((int)dt.Rows.IndexOf(row) == 4)
                                    {
                                        dls.openings = (bool)row[column];
                                    }

                                    if ((int)dt.Rows.IndexOf(row) == 5)
                                    {
                                        dls.grids = (bool)row[column];
                                    }
                                }

                            }
                        }
                        // A column whose row 0 is false leaves dls null and adds nothing, so the
                        // list count equals the number of active columns.
                        if (dls != null)
                        {
                            dlsList.Add(dls);
                        }
                    }
                }

                return dlsList;
            }
        }

        /// <summary>
        /// Reorders multipleWallList along the sort axis, using both end points of every wall. When
        /// no start or end point is stored yet, they are taken from the first wall's location
        /// curve. With fewer than two walls the list is left as it is.
        /// </summary>
        private void SortMultipleWallsList()
        {
            if (_startPoint == null && _endPoint == null)
            {
                var firstWall = multipleWallList.FirstOrDefault();
                var lc = LocationUtils.GetLocationCurveCurve(firstWall);
                if (lc != null)
                {
                    _startPoint = lc.GetEndPoint(0);
                    _endPoint = lc.GetEndPoint(1);
                }
            }


            // SetSortByX sets the sortByX field, which decides below whether X or Y drives the
            // order.
            SetSortByX();

            //first we collect all endpoints
            var xyzWallList = new List<XYZAndWall>();
            Line locationLine = null;
            // After this loop locationLine is the last wall's line, and its end points are the
            // ones used in the tests below.
            foreach (var item in multipleWallList)
            {
                locationLine = GetLocationLineFromWall(item);
                xyzWallList.Add(new XYZAndWall(locationLine.GetEndPoint(0), item));
                xyzWallList.Add(new XYZAndWall(locationLine.GetEndPoint(1), item));

            }


            XYZ startPt = null;
            XYZ endPt = null;

            // A single wall needs no ordering, so the method returns here.
            if (locationLine != null && multipleWallList.Count > 1)
            {
                startPt = locationLine.GetEndPoint(0);
                endPt = locationLine.GetEndPoint(1);

            }
            else
            {
                return;
            }

            //kad zinotume kuriai kraciau sortinama
            if (sortByX)
            {
                // Two points are added per wall, so a wall's position in the sorted list is
                // decided by whichever of its end points comes first along the axis.
                xyzWallList = xyzWallList.OrderBy(x => x.Point.X).ToList();
            }
            else
            {
                xyzWallList = xyzWallList.OrderBy(x => x.Point.Y).ToList();
            }


            var zEqual = false;
            var yEqual = false;
            var xEqual = false;
            // ResetXorYorZ sets the three flags, and they decide whether the order falls back to Z
            // or Y.
            ResetXorYorZ(ref zEqual, ref yEqual, ref xEqual);

            // A wall whose two end points share X and Y is vertical, so Z becomes the order.
            // Because OrderBy is stable, points with equal Z keep the X or Y order from above.
            if (IsXAndYEqual(startPt, endPt) || (yEqual && !sortByX) || (zEqual && sortByX))
            {
                xyzWallList = xyzWallList.OrderBy(x => x.Point.Z).ToList();
            }

            // When sorting by X, the end points share Z and the Z flag is set, Y replaces the
            // order as the last tie-breaker.
            if (IsZEqual(startPt, endPt) && zEqual && sortByX)
            {
                xyzWallList = xyzWallList.OrderBy(x => x.Point.Y).ToList();
            }

            var sortedWallList = new List<Wall>();

            // Keeps each wall once, at the place of its first end point. For example, wall A with
            // X values 0 and 5 and wall B with X values 5 and 10 give the order A, B.
            foreach (var xyzW in xyzWallList)
            {
                if (!sortedWallList.Any(x => x.Id == xyzW.Wall.Id))
                {
                    sortedWallList.Add(xyzW.Wall);
                }
            }

            // Replaces the field, so every later per-wall loop uses this order.
            multipleWallList = sortedWallList;
        }


        /// <summary>
        /// Places wall references and grid references on two parallel dimension lines across the
        /// master wall. The grid chain also carries the wall ends of the first and last walls, or
        /// of the single wall, plus the extra wall ends supplied by the caller.
        /// </summary>
        private void InsertDimenisonForMultipleWallsSeparated(List<DimensionedElement> sortedDimensionElements, List<DimensionedElement> wallEndsForGridLine)
        {
            //wall center
            ReferenceArray wallReferences = CollectWallReferencesFromReferenceList(sortedDimensionElements);
            wallReferences = RemoveWallNotCenterLinesOutsideReferenceDuplicates(sortedDimensionElements);
            wallReferences = RemoveCenterLineReferencesDuplicates(sortedDimensionElements);

            //grid 
            ReferenceArray gridReferences = CollectGridReferencesFromReferenceList(sortedDimensionElements);
            // Duplicate grids are removed before wall ends are added, so the wall-end references
            // are not filtered.
            List<DimensionedElement> gridDimensionElements = CollectGridDimensionElementsFromList(sortedDimensionElements);
            gridDimensionElements = RemoveGridDuplicates(gridDimensionElements);


            Wall masterFirstWall = multipleWallList.First();
            Wall masterLastWall = null;

            // masterLastWall stays null for a single wall, and that selects the single-wall branch
            // below.
            if (multipleWallList.Count > 1)
            {
                masterLastWall = multipleWallList.Last();
            }



            List<List<DimensionedElement>> wallEndsRevRefAndMasterWall = new List<List<DimensionedElement>>();

            if (masterLastWall != null)
            {
                // sortedDimensionElements is passed by ref, so this call can change the list the
                // caller sees.
                wallEndsRevRefAndMasterWall = GetFirstAndLastWallEnds(masterFirstWall, masterLastWall, ref sortedDimensionElements);

                foreach (var item in wallEndsRevRefAndMasterWall)
                {
                    foreach (var x in item)
                    {
                        gridDimensionElements.Add(x);
                    }
                }
            }
            else
            {
                // With one wall, both of its ends or joined-wall references go on the grid chain;
                // a null result adds nothing.
                var wallEndDimensionedElements = GetWallEndsOrJoinedWallBothRef(masterFirstWall);
                if (wallEndDimensionedElements != null)
                {
                    foreach (var dimensionElement in wallEndDimensionedElements)
                    {
                        gridDimensionElements.Add(dimensionElement);
                    }
                }
            }

            // Wall ends supplied by the caller are added last, after the first and last wall ends.
            foreach (var item in wallEndsForGridLine)
            {
                gridDimensionElements.Add(item);
            }

            // All references are rebuilt from the combined list without filtering, replacing the
            // grid references collected earlier.
            gridReferences = CollectAllReferencesFromDimensionListNoFilter(gridDimensionElements);




            //get direction normal line from master wall
            var masterFirstLine = lastMasterWall.Location as LocationCurve;
            var masterFirstWallCenterLine = masterFirstLine.Curve as Line;
            // The end points of this line give the midpoint used when no point was picked.
            var startMaster = masterFirstWallCenterLine.GetEndPoint(0);
            var endMaster = masterFirstWallCenterLine.GetEndPoint(1);

            // Dimensions are created in the active view of the document, and its scale sets the
            // line spacing below.
            View activeView = _uiApp.ActiveUIDocument.Document.ActiveView;

            Line linePerpendicularToMasterWallCenterLIne = null;
            if (pickedDimensionPoint != null)
            {
                // The perpendicular line passes through the picked point; with no pick it goes
                // through the midpoint of the master wall, and the lines are offset along the
                // wall's orientation.
                linePerpendicularToMasterWallCenterLIne = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, lastMasterWall);
            }
            else
            {
                pickedDimensionPoint = (startMaster + endMaster) / 2;
                linePerpendicularToMasterWallCenterLIne = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, lastMasterWall);
                pickedSideOrientation = lastMasterWall.Orientation;
            }


            double measurementLenhth = 0;
            if (linePerpendicularToMasterWallCenterLIne != null)
            {
                // A throwaway dimension is created only to read the text size of its type. It is
                // deleted before the commit, so the document gains nothing from this transaction.
                Transaction trans = new Transaction(_uiApp.ActiveUIDocument.Document, "dim");
                try
                {
                    trans.Start();
                    Dimension cloneDimension = _uiApp.ActiveUIDocument.Document.Create.NewDimension(activeView, masterFirstWallCenterLine, wallReferences);
                    if (cloneDimension != null)
                    {
                        DimensionType dimensionType = cloneDimension.DimensionType;
                        var parameter = ParameterUtilsAc.GetParameter(dimensionType, BuiltInParameter.TEXT_SIZE);
                        measurementLenhth = parameter.AsDouble();
                    }
                    DocumentUtils.DeleteElement(_uiApp.ActiveUIDocument.Document, cloneDimension);
                    trans.Commit();
                }
                catch (Exception)
                {
                    // On any failure the length stays 0, and both chains are then drawn on the
                    // same line.
                    trans.RollBack();
                }
            }
            // The text size is scaled by the view scale to give the gap between the two lines. For
            // example, a text size of 0.0082 ft gives an offset of 0.82 ft at 1:100.
            measurementLenhth *= activeView.Scale;


            // The perpendicular line is rebuilt through the picked point for the lines created
            // below.
            if (pickedDimensionPoint != null)
            {
                linePerpendicularToMasterWallCenterLIne = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, lastMasterWall);
            }
            else
            {
                pickedDimensionPoint = (startMaster + endMaster) / 2;
                linePerpendicularToMasterWallCenterLIne = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, lastMasterWall);
                pickedSideOrientation = new XYZ(0, 0, 0);
            }
            var start = linePerpendicularToMasterWallCenterLIne.GetEndPoint(0);
            var end = linePerpendicularToMasterWallCenterLIne.GetEndPoint(1);

            // Shifts the grid line off the wall line along the picked side. For example, an
            // orientation of (1, 0, 0) and a length of 0.82 move it 0.82 feet along X.
            var wallStart = start + (pickedSideOrientation * measurementLenhth);
            var wallEnd = end + (pickedSideOrientation * measurementLenhth);

            //Sukuriam pasirinktoms sienoms dimension.
            Transaction trans1 = new Transaction(_uiApp.ActiveUIDocument.Document, "dim");
            try
            {
                trans1.Start();
                // The wall chain sits on the unshifted line and the grid chain on the shifted one.
                Line locLine = LineUtils.NewLineBound(start, end);
                Line locLine1 = LineUtils.NewLineBound(wallStart, wallEnd);

                // Each chain is created only when it has references, so an empty set produces no
                // dimension.
                if (wallReferences.Size != 0)
                {
                    var wallsAlongRefLine = _uiApp.ActiveUIDocument.Document.Create.NewDimension(activeView, locLine, wallReferences);
                    SetConiniousLineStyle(wallsAlongRefLine);
                }

                if (gridReferences.Size != 0)
                {
                    var gridsAlongRefLine = _uiApp.ActiveUIDocument.Document.Create.NewDimension(activeView, locLine1, gridReferences);
                    SetConiniousLineStyle(gridsAlongRefLine);
                }
                trans1.Commit();
            }
            catch (Exception)
            {
                // The catch commits rather than rolling back, so a dimension created before the
                // exception is kept.
                trans1.Commit();
            }
        }
    }
}
