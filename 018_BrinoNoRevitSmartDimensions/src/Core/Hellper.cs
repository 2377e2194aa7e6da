/*
 * Gathers walls in the active Revit document and prepares them for automatic dimensioning or for
 * selection. The dimensioning entry points take walls from the current selection, from a single
 * pick, or from one seed wall expanded to matching walls on the plan view's level. They check that
 * the walls are all parallel, store them on a FormCategoryShowDataForm, and then call that form's
 * point-pick and dimensioning methods, which take no wall arguments. The selection methods grow
 * one seed wall into nearby matching walls, using filter settings read from an XML file through
 * ApplicationData. The class keeps no state of its own: walls travel through the form's fields,
 * the document selection and the XML files, alongside a few geometry and serialization helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using BrinoNo.Revit.SmartDimensions.Forms;
using BrinoNo.Geometry;
using BrinoNo.Geometry.Comparers;
using BrinoNo.ElementUtils;
using BrinoNo.Utilities;
using ApplicationData = BrinoNo.Utilities.AppDomainUtils.ApplicationData;
using WinForms = System.Windows.Forms;

namespace BrinoNo.Revit.SmartDimensions.Core
{
    /// <summary>
    /// Declares no fields, so every method works only from its arguments, the active document and
    /// selection, and XML files read through ApplicationData; an instance carries nothing from one
    /// call to the next.
    /// </summary>
    public class Hellper
    {
        #region TestSerialization

        /// <summary>
        /// Round-trips settings objects through XML files. A SerealizationHellper holding one
        /// DataTable is written and read back, then the same object is wrapped in a
        /// SerealizactionMasterObject, which is written and read back as well. Both file names are
        /// bare names passed to ApplicationData, so that class decides where they land. Nothing is
        /// returned or checked; the restored values only reach locals.
        /// </summary>
        public void testSerialization()
        {
            var sh = new SerealizationHellper(true);
            System.Data.DataTable dtt = new System.Data.DataTable();
            sh.ds.Tables.Add(dtt);
            sh.joinInLine = true;
            // The literal holds only digits, so it parses to 1500 in any culture, whatever decimal
            // separator the current culture uses.
            sh.measuredHight = double.Parse("1500");
            sh.to = UnitTypeId.Millimeters;

            ApplicationData.SerializeXml(sh, "TESTING_SERIALIZACION.xml");

            var rsh = ApplicationData.DeserializeXml(typeof(SerealizationHellper), "TESTING_SERIALIZACION.xml");
            var dt = ((SerealizationHellper)rsh).ds.Tables[0];

            SerealizactionMasterObject smo = new SerealizactionMasterObject(true);
            smo.allTables.Add(sh);
            smo.defaultTableName = "DEFAULT";

            ApplicationData.SerializeXml(smo, "TESTING_SERIALIZACION2.xml");

            
            var rsmo = ApplicationData.DeserializeXml(typeof(SerealizactionMasterObject), "TESTING_SERIALIZACION2.xml");

            
            // Where and Select are deferred, so the filter over the restored tables runs only when
            // First is called on the next line. First needs at least one table to match, or it
            // throws InvalidOperationException.
            var t = ((SerealizactionMasterObject)rsmo).allTables.Where(ci => ci.ds.Tables[0].TableName=="test").Select(ci=>ci.ds.Tables[0]);
            var f = t.First();
            
        }
        #endregion




        #region Constructor

        public Hellper()
        {

        }
        #endregion

        #region DimensionCommand

        /// <summary>
        /// Dimensions the walls that are already selected in the active document. If the selection
        /// holds no valid wall, or holds walls that are not all parallel, a warning is shown and
        /// the method ends without picking anything. Otherwise the walls go to the form, the user
        /// picks a point for the dimension line, and the form's dimensioning method runs. The grid,
        /// join, centre-line, separate and duplicate-removal settings, and the mode number, all
        /// come from DeserializeSettings.
        /// </summary>
        internal void DimensionPreselected(UIApplication uiApp, ElementSet elements)
        {
            bool[] autoDimensionDataSelected = new bool[] { false };
            int[] hiddenColumnsWidth = new int[] 
            {
                10,
                150,
                65
            };
            string[] columnNames = new string[] { "Category Id", "Category Name", Localization.GetString("columnHeaderAutoDimension"), "Between Elements", "On Element", Localization.GetString("columnHeaderCenterLine") };
            bool[] editabilityOnFormDataGridView = new bool[] { true, true, false, true, true, true };
            

            // getDimensionCategorysList supplies the category ids, and getDimensionsDataTable
            // turns them into table rows for the given application. The form below is built on
            // that table.
            DimensionCategorysList dcl = new DimensionCategorysList();
            HashSet<int> categorysIdsStatusOk = dcl.getDimensionCategorysList();
            DataTable dt = dcl.getDimensionsDataTable(categorysIdsStatusOk, uiApp);

            //add more columns
            dt.Columns.Add("Auto Dimension", typeof(bool));
            // Columns added after the rows exist get a DBNull value in every existing row until a
            // value is set, because no DefaultValue is given. This holds for the Auto Dimension
            // column above as well.
            dt.Columns.Add("Between Elements", typeof(bool));
            dt.Columns.Add("On Element", typeof(bool));
            dt.Columns.Add("Center Line", typeof(bool));

            // The form is bound to the table's DefaultView rather than the table, and it sees the
            // rows and the four added columns through that view.
            var lf = new FormCategoryShowDataForm(dt.DefaultView, "Dimensions", WinForms.DataGridViewSelectionMode.FullRowSelect, autoDimensionDataSelected, hiddenColumnsWidth, columnNames);


            // Hands the application to the form before any of its picking, work-plane or
            // dimensioning methods are called further down.
            lf.setCommandData(uiApp);

            List<DimensionCategoriesInfo> dcif = new List<DimensionCategoriesInfo>();
            
            bool grids = false;

            
            Dictionary<ElementId, DimensionCreationMode> categoryModesDictionary = new Dictionary<ElementId, DimensionCreationMode>();
            List<ElementFilter> categoryFilter = new List<ElementFilter>();
            List<int> categoryIds = new List<int>();

            foreach (var el in dcif)
            {
                ElementCategoryFilter filterCategory = new ElementCategoryFilter(new ElementId(el.CategoryId));

                categoryFilter.Add(filterCategory);
                categoryIds.Add(el.CategoryId);
                categoryModesDictionary.Add(new ElementId(el.CategoryId), el.DimensionMode);
            }


            categoryFilter.Clear();

            ElementCategoryFilter filterWall = new ElementCategoryFilter(BuiltInCategory.OST_Walls);
            ElementCategoryFilter filterDoor = new ElementCategoryFilter(BuiltInCategory.OST_Doors);
            ElementCategoryFilter filterWindow = new ElementCategoryFilter(BuiltInCategory.OST_Windows);
            categoryFilter.Add(filterWall);
            categoryFilter.Add(filterDoor);
            categoryFilter.Add(filterWindow);
            

            // DeserializeSettings builds a fixed in-memory object and reads no file. The grid,
            // join, centre-line, separate and duplicate flags used below are therefore the same on
            // every run.
            var dimensioningXMLData = DeserializeSettings();

            bool hasValidSettings = false;
            
            LogicalOrFilter categoryOrFilter = new LogicalOrFilter(categoryFilter);

            // The grid flag is passed on as an argument later, while grid-dimension joining is
            // stored on the form for its own methods to read.
            grids = dimensioningXMLData.Grids;
            lf.joinGridDimensions = dimensioningXMLData.JoinGridDimension;
            lf.multipleWallSelectMode = true;

            // Only the current selection is used here. Unlike DimensionPreselectedFromSettingsXML,
            // an empty result does not lead to a pick prompt.
            var multipleWallList = GetPreselectedWallList(uiApp);
            if (multipleWallList.Count == 0)
            {
                var msg = Localization.GetString("messageNoWallsSelected");
                var caption = Localization.GetString("messageBoxCaptionMessage");
                // The box offers only an OK button. The method ends after this branch whatever the
                // box returns, because the other cases are else-if arms of the same chain.
                var result = WinForms.MessageBox.Show(msg, caption, WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Warning, WinForms.MessageBoxDefaultButton.Button1);
                if (result == WinForms.DialogResult.OK)
                    return; //no wall selection
            }
            else if (!CheckIfWallsIsOneOrientation(multipleWallList))
            {
                // This warning appears when at least one wall is not parallel to the first wall.
                // Walls running in the same direction or the opposite direction both count as
                // parallel, as IsLinesParallel shows.
                var msg = Localization.GetString("messagePreselectedWallsOrientationDifers");
                var caption = Localization.GetString("messageBoxCaptionMessage");
                var result = WinForms.MessageBox.Show(msg, caption, WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Warning, WinForms.MessageBoxDefaultButton.Button1);
                if (result == WinForms.DialogResult.OK)
                    return; //no wall selection
            }
            else
            {
                // The pick and dimensioning calls below take no wall arguments, so the walls reach
                // them only through these two fields. The first wall in selection order becomes
                // the reference wall.
                lf.multipleWallList = multipleWallList;
                lf.oneOfMultipleWall = multipleWallList[0];


                try
                {
                    hasValidSettings = lf.PickDimensionPointMultipleWallsPreselected();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    // A cancelled pick ends the command quietly, without dimensioning and without
                    // a message.
                    return; //looks good, no error message
                }
                catch (Autodesk.Revit.Exceptions.InvalidOperationException)
                {
                    // An InvalidOperationException from the pick is answered by creating a new
                    // work plane on the form and retrying once. Any failure of the retry, whether
                    // a cancel or another exception, ends the command without a message.
                    lf.CreateAndAssignNewWorkplane();
                    try
                    {
                        hasValidSettings = lf.PickDimensionPointMultipleWallsPreselected();
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        return; //looks good, no error message
                    }
                    catch (Exception)
                    {
                        return; //looks good, no error message
                    }
                }

                // The settings object is a WallDimesioningSerializationInfo, so the compiler picks
                // the overload that reads OnJoinedWalls, OnHostedElements and Grids, not the
                // DimensionLineSettings one.
                int modeNumber = getModeNumber(dimensioningXMLData);

                lf.MultipleWallsDimensionig(categoryModesDictionary, grids, modeNumber, dimensioningXMLData.Centerline, dimensioningXMLData.SeparateDimensions, dimensioningXMLData.RemoveGridsDuplicate);

            }
        }

        /// <summary>
        /// Dimensions preselected walls like DimensionPreselected, with these differences. An empty
        /// selection leads to a prompt to pick one wall. A false result from the point pick ends
        /// the command. Dimensioning goes through MultipleWallsDimensionigFromXML with literal
        /// arguments instead of values from DeserializeSettings. Grid-dimension joining is also
        /// forced on.
        /// </summary>
        public void DimensionPreselectedFromSettingsXML(UIApplication uiApp, ElementSet elements)
        {
            bool[] autoDimensionDataSelected = new bool[] { false };
            int[] hiddenColumnsWidth = new int[] 
            {
                10,
                150,
                65
            };
            string[] columnNames = new string[] { "Category Id", "Category Name", Localization.GetString("columnHeaderAutoDimension"), "Between Elements", "On Element", Localization.GetString("columnHeaderCenterLine") };
            bool[] editabilityOnFormDataGridView = new bool[] { true, true, false, true, true, true };

            DimensionCategorysList dcl = new DimensionCategorysList();
            HashSet<int> categorysIdsStatusOk = dcl.getDimensionCategorysList();
            DataTable dt = dcl.getDimensionsDataTable(categorysIdsStatusOk, uiApp);

            //add more columns
            dt.Columns.Add("Auto Dimension", typeof(bool));
            dt.Columns.Add("Between Elements", typeof(bool));
            dt.Columns.Add("On Element", typeof(bool));
            dt.Columns.Add("Center Line", typeof(bool));

            var lf = new FormCategoryShowDataForm(dt.DefaultView, "Dimensions", WinForms.DataGridViewSelectionMode.FullRowSelect, autoDimensionDataSelected, hiddenColumnsWidth, columnNames);


            lf.setCommandData(uiApp);

            List<DimensionCategoriesInfo> dcif = new List<DimensionCategoriesInfo>();
            
            Dictionary<ElementId, DimensionCreationMode> categoryModesDictionary = new Dictionary<ElementId, DimensionCreationMode>();
            List<ElementFilter> categoryFilter = new List<ElementFilter>();
            List<int> categoryIds = new List<int>();

            foreach (var el in dcif)
            {
                ElementCategoryFilter filterCategory = new ElementCategoryFilter(new ElementId(el.CategoryId));

                categoryFilter.Add(filterCategory);
                categoryIds.Add(el.CategoryId);
                categoryModesDictionary.Add(new ElementId(el.CategoryId), el.DimensionMode);
            }


            categoryFilter.Clear();

            ElementCategoryFilter filterWall = new ElementCategoryFilter(BuiltInCategory.OST_Walls);
            ElementCategoryFilter filterDoor = new ElementCategoryFilter(BuiltInCategory.OST_Doors);
            ElementCategoryFilter filterWindow = new ElementCategoryFilter(BuiltInCategory.OST_Windows);
            ElementCategoryFilter filterFraming = new ElementCategoryFilter(BuiltInCategory.OST_StructuralFraming);
            categoryFilter.Add(filterWall);
            categoryFilter.Add(filterDoor);
            categoryFilter.Add(filterWindow);
            categoryFilter.Add(filterFraming);



            bool grids = false;

            LogicalOrFilter categoryOrFilter = new LogicalOrFilter(categoryFilter);

            lf.multipleWallSelectMode = true;

            var multipleWallList = GetPreselectedWallList(uiApp);
            if (multipleWallList.Count == 0)
            {
                Wall manualSelectedWall;
                try
                {
                    // With nothing valid preselected, the user is asked to pick a wall. A
                    // cancelled pick surfaces as an exception, and that ends the command silently,
                    // just as a null result does for a non-wall or cyclic pick.
                    manualSelectedWall = this.PromptUserToSelectWall(uiApp);
                    if (manualSelectedWall != null)
                        multipleWallList.Add(manualSelectedWall);
                    else
                        return; //no wall selection
                }
                catch (Exception)
                {
                    return; //no wall selection
                }
            }
            // This check is not part of an else chain with the prompt above, so a wall obtained
            // from the prompt is checked too. A single wall is compared only with itself and
            // passes.
            if (!CheckIfWallsIsOneOrientation(multipleWallList))
            {
                var msg = Localization.GetString("messagePreselectedWallsOrientationDifers");
                var caption = Localization.GetString("messageBoxCaptionMessage");
                var result = WinForms.MessageBox.Show(msg, caption, WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Warning, WinForms.MessageBoxDefaultButton.Button1);
                if (result == WinForms.DialogResult.OK)
                    return; //no wall selection
            }
            else
            {
                lf.multipleWallList = multipleWallList;
                lf.oneOfMultipleWall = multipleWallList[0];


                bool hasValidSettings = false;
                try
                {
                    // Here a false result from the pick stops the command before any dimensioning,
                    // so dimensions are created only after the pick has produced valid settings.
                    hasValidSettings = lf.PickDimensionPointMultipleWallsPreselected();
                    if(!hasValidSettings)
                        return; //no settings

                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    return; //looks good, no error message
                }
                catch (Autodesk.Revit.Exceptions.InvalidOperationException)
                {
                    // The command creates a new work plane and retries once, as in
                    // DimensionPreselected. The retry's result is checked the same way as the
                    // first attempt's.
                    lf.CreateAndAssignNewWorkplane();
                    try
                    {
                        hasValidSettings = lf.PickDimensionPointMultipleWallsPreselected();
                        if (!hasValidSettings)
                            return; //no settings
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        return; //looks good, no error message
                    }
                    catch (Exception)
                    {
                        return; //looks good, no error message
                    }
                }

                // Grid joining is forced on and every argument below is a literal, so nothing from
                // DeserializeSettings reaches this path; only the walls and the picked point
                // stored on the form vary.
                lf.joinGridDimensions = true;
                lf.MultipleWallsDimensionigFromXML(categoryModesDictionary, grids, 0, false, true, false, null);

            }
        }

        /// <summary>
        /// Dimensions one wall direction, starting from a single selected wall.
        /// GetOneOrientationWallList expands that wall into every valid wall on the active plan
        /// view's level with the same function value and facing. Those walls go to the form, the
        /// user picks a point, and MultipleWallsDimensionigFromXML runs with the same literal
        /// arguments as in DimensionPreselectedFromSettingsXML. An empty expansion shows the
        /// no-walls warning; no pick prompt follows.
        /// </summary>
        public void DimensionOneOrientationFromSettingsXML(UIApplication uiApp, ElementSet elements)
        {
            bool[] autoDimensionDataSelected = new bool[] { false };
            int[] hiddenColumnsWidth = new int[] 
            {
                10,
                150,
                65
            };
            string[] columnNames = new string[] { "Category Id", "Category Name", Localization.GetString("columnHeaderAutoDimension"), "Between Elements", "On Element", Localization.GetString("columnHeaderCenterLine") };
            bool[] editabilityOnFormDataGridView = new bool[] { true, true, false, true, true, true };

            DimensionCategorysList dcl = new DimensionCategorysList();
            HashSet<int> categorysIdsStatusOk = dcl.getDimensionCategorysList();
            DataTable dt = dcl.getDimensionsDataTable(categorysIdsStatusOk, uiApp);

            //add more columns
            dt.Columns.Add("Auto Dimension", typeof(bool));
            dt.Columns.Add("Between Elements", typeof(bool));
            dt.Columns.Add("On Element", typeof(bool));
            dt.Columns.Add("Center Line", typeof(bool));

            var lf = new FormCategoryShowDataForm(dt.DefaultView, "Dimensions", WinForms.DataGridViewSelectionMode.FullRowSelect, autoDimensionDataSelected, hiddenColumnsWidth, columnNames);


            lf.setCommandData(uiApp);

            List<DimensionCategoriesInfo> dcif = new List<DimensionCategoriesInfo>();
            
            Dictionary<ElementId, DimensionCreationMode> categoryModesDictionary = new Dictionary<ElementId, DimensionCreationMode>();
            List<ElementFilter> categoryFilter = new List<ElementFilter>();
            List<int> categoryIds = new List<int>();

            foreach (var el in dcif)
            {
                ElementCategoryFilter filterCategory = new ElementCategoryFilter(new ElementId(el.CategoryId));

                categoryFilter.Add(filterCategory);
                categoryIds.Add(el.CategoryId);
                categoryModesDictionary.Add(new ElementId(el.CategoryId), el.DimensionMode);
            }


            categoryFilter.Clear();

            ElementCategoryFilter filterWall = new ElementCategoryFilter(BuiltInCategory.OST_Walls);
            ElementCategoryFilter filterDoor = new ElementCategoryFilter(BuiltInCategory.OST_Doors);
            ElementCategoryFilter filterWindow = new ElementCategoryFilter(BuiltInCategory.OST_Windows);
            ElementCategoryFilter filterFraming = new ElementCategoryFilter(BuiltInCategory.OST_StructuralFraming);
            categoryFilter.Add(filterWall);
            categoryFilter.Add(filterDoor);
            categoryFilter.Add(filterWindow);
            categoryFilter.Add(filterFraming);
            


            bool grids = false;

            LogicalOrFilter categoryOrFilter = new LogicalOrFilter(categoryFilter);

            lf.multipleWallSelectMode = true;


            // The list comes back empty when no wall or several walls are selected, or when the
            // active view is not a plan. Each of these cases ends at the no-walls warning below.
            var multipleWallList = GetOneOrientationWallList(uiApp);
            if (multipleWallList.Count == 0)
            {
                var msg = Localization.GetString("messageNoWallsSelected");
                var caption = Localization.GetString("messageBoxCaptionMessage");
                var result = WinForms.MessageBox.Show(msg, caption, WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Warning, WinForms.MessageBoxDefaultButton.Button1);
                if (result == WinForms.DialogResult.OK)
                    return; //no wall selection
            }
            else if (!CheckIfWallsIsOneOrientation(multipleWallList))
            {
                // Walls from the expansion all share the seed wall's Orientation. For straight
                // walls, an equal facing implies parallel location lines, so such walls pass the
                // parallel check.
                var msg = Localization.GetString("messagePreselectedWallsOrientationDifers");
                var caption = Localization.GetString("messageBoxCaptionMessage");
                var result = WinForms.MessageBox.Show(msg, caption, WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Warning, WinForms.MessageBoxDefaultButton.Button1);
                if (result == WinForms.DialogResult.OK)
                    return; //no wall selection
            }
            else
            {
                lf.multipleWallList = multipleWallList;
                lf.oneOfMultipleWall = multipleWallList[0];


                bool hasValidSettings = false;
                try
                {
                    hasValidSettings = lf.PickDimensionPointMultipleWallsPreselected();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    return; //looks good, no error message
                }
                catch (Autodesk.Revit.Exceptions.InvalidOperationException)
                {
                    lf.CreateAndAssignNewWorkplane();
                    try
                    {
                        hasValidSettings = lf.PickDimensionPointMultipleWallsPreselected();
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        return; //looks good, no error message
                    }
                    catch (Exception)
                    {
                        return; //looks good, no error message
                    }
                }

                // The call is the same as the one at the end of
                // DimensionPreselectedFromSettingsXML, so both commands dimension the walls on the
                // form with identical fixed options.
                lf.joinGridDimensions = true;
                lf.MultipleWallsDimensionigFromXML(categoryModesDictionary, grids, 0, false, true, false, null);

            }
        }

        /// <summary>
        /// Maps three flags to a mode number: 1 when none is set, 2 for openings only, 3 for
        /// intersecting walls only, 4 for both, and 5 for grids alone. The five branches cover all
        /// eight flag combinations, so grids affects the result only when the other two flags are
        /// false. Example: openings true, intersecting false and grids true gives 2.
        /// </summary>
        private int getModeNumber(DimensionLineSettings dls)
        {
            if(!dls.intersectingWalls && !dls.openings && !dls.grids)
                return 1;
            else if(dls.openings && !dls.intersectingWalls)
                return 2;
            else if (dls.intersectingWalls && !dls.openings)
                return 3;
            else if (dls.intersectingWalls && dls.openings)
                return 4;
            else if (!dls.intersectingWalls && !dls.openings && dls.grids)
                return 5;
            return 0;
        }

        /// <summary>
        /// Reads a list of DimensionLineSettings from the named XML file through ApplicationData,
        /// with true as the third argument. A null from the reader comes back as null. Any other
        /// object that is not that list type also becomes null through the as cast.
        /// </summary>
        private List<DimensionLineSettings> DeserializeDimensionLineSettings()
        {
            var obj = ApplicationData.DeserializeXml(typeof(List<DimensionLineSettings>), "PreselectedWallsDimensioningSettings.Xml", true);


            if (obj != null)
                return obj as List<DimensionLineSettings>;
            else
                return null;
        }

        /// <summary>
        /// Groups walls by the direction of their location line, so parallel walls, drawn
        /// either way, share one list keyed by that direction.
        /// </summary>
        public Dictionary<XYZ, List<Wall>> SortPreselectedWallsIntoSeparatedLists(List<Wall> preselectedWallList)
        {
            Line newUnboundLine;

            // First pass: one entry per wall, keyed by the wall's unit direction after that
            // direction is folded against the keys already present.
            Dictionary<MyXYZ, Wall> dic = new Dictionary<MyXYZ, Wall>();
            foreach (var masterWall in preselectedWallList)
            {
                newUnboundLine = GetLocationLineFromWall(masterWall);

                // The direction runs from start point to end point and is normalized to unit
                // length, so walls of any length compare by direction alone. Example: a wall from
                // (0,0,0) to (10,0,0) gives (1,0,0).
                XYZ start = CurveUtils.GetEndPoint(newUnboundLine, 1) - CurveUtils.GetEndPoint(newUnboundLine, 0);
                start = start.Normalize();

                // A direction whose reverse is already a key is reversed, folding both into one
                // key. A wall drawn left to right and one drawn right to left fall into the same
                // group. Example: (-1, 0, 0) becomes (1, 0, 0) when (1, 0, 0) is already a key.
                start = dic.Keys.Any(k => k.point.IsAlmostEqualTo(start.Negate())) ? start.Negate() : start;

                // The sign that is kept is set by whichever wall comes first. If the first wall
                // runs along (-1,0,0), a later wall along (1,0,0) is stored as (-1,0,0).
                var s = new MyXYZ(start);

                dic.Add(s, masterWall);
            }

            // Second pass: merges entries whose directions are almost equal into a single list per
            // direction.
            Dictionary<MyXYZ, List<Wall>> dicMyXYZ = new Dictionary<MyXYZ, List<Wall>>();
            foreach (var kvp in dic)
            {
                var wallsOrientation = new List<Wall>();
                wallsOrientation.Add(kvp.Value);

                try
                {
                    // When an almost-equal key already exists, its list is taken out, the current
                    // wall is appended, and the entry is re-added under the current wall's key.
                    // The surviving key therefore belongs to the last wall merged into the group.
                    // Example: walls A and B both near (1,0,0) end up as one entry, keyed by B's
                    // MyXYZ and holding [A, B].
                    if (dicMyXYZ.Any(x => x.Key.point.IsAlmostEqualTo(kvp.Key.point)))
                    {
                        var myXYZ = dicMyXYZ.Keys.Where(ci => ci.point.IsAlmostEqualTo(kvp.Key.point)).First();
                        var list = dicMyXYZ[myXYZ];

                        dicMyXYZ.Remove(myXYZ);
                        list.Add(kvp.Value);
                        dicMyXYZ.Add(kvp.Key, list);


                    }
                    else
                    {
                        dicMyXYZ.Add(kvp.Key, wallsOrientation);
                    }

                }
                catch (Exception)
                {
                    var myXYZ = dicMyXYZ.Keys.Where(ci => ci.point.IsAlmostEqualTo(kvp.Key.point)).First();
                    var list = dicMyXYZ[myXYZ];

                    dicMyXYZ.Remove(myXYZ);
                    list.Add(kvp.Value);
                    dicMyXYZ.Add(kvp.Key, list);
                }
            }

            // Callers get plain XYZ directions, one per merged group, each mapped to the walls in
            // the order they were merged.
            Dictionary<XYZ, List<Wall>> dicXYZ = new Dictionary<XYZ, List<Wall>>();
            foreach (var item in dicMyXYZ)
            {
                dicXYZ.Add(item.Key.point, item.Value);
            }


            return dicXYZ;
        }


        /// <summary>
        /// Returns null when the wall's location curve is not a straight Line, because of the as
        /// cast. Callers read only its end points.
        /// </summary>
        private Line GetLocationLineFromWall(Wall masterWall)
        {
            LocationCurve masterWallLocationcurve = masterWall.Location as LocationCurve;
            Line masterWallLine = masterWallLocationcurve.Curve as Line;

            return masterWallLine;
        }



        /// <summary>
        /// Compares every wall with the first wall only, not with each other, and stops at the
        /// first wall that is not parallel. The first element is read without a count check, so the
        /// list must not be empty; every caller in this class either tests for an empty list or
        /// adds a wall first. Example: directions (1,0,0), (-1,0,0) and (1,0,0) pass, while adding
        /// (0,1,0) makes the check fail.
        /// </summary>
        private bool CheckIfWallsIsOneOrientation(List<Wall> preselectedWallList)
        {
            var lineA = LocationUtils.GetLocationCurveCurve(preselectedWallList[0]) as Line;

            foreach (var item in preselectedWallList)
            {
                var lineB = LocationUtils.GetLocationCurveCurve(item) as Line;

                if (!IsLinesParallel(lineA, lineB))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Takes the length of the cross product of the two unit directions, which equals the sine
        /// of the angle between them, and squares it. Lines count as parallel when the square is
        /// below 0.001, which allows up to about 1.8 degrees off the same or opposite direction.
        /// Example: at 1 degree the square is about 0.0003, so true; at 2 degrees it is about
        /// 0.0012, so false; perpendicular lines give 1.
        /// </summary>
        public bool IsLinesParallel(Line line1, Line line2)
        {
            // A reversed line gives the negated direction, and its cross product has the same
            // length, so the order of a line's end points does not affect the result.
            var line1Start = CurveUtils.GetEndPoint(line1, 1) - CurveUtils.GetEndPoint(line1, 0);
            line1Start = line1Start.Normalize();

            var line2Start = CurveUtils.GetEndPoint(line2, 1) - CurveUtils.GetEndPoint(line2, 0);
            line2Start = line2Start.Normalize();

            var d = line1Start.CrossProduct(line2Start).GetLength();
            var w = Math.Pow(line1Start.CrossProduct(line2Start).GetLength(), 2);
            if (Math.Abs(w) < 0.001) //parallel
                return true;
            else
                return false;
        }

        /// <summary>
        /// Uses the same mapping as the DimensionLineSettings overload, reading OnJoinedWalls,
        /// OnHostedElements and Grids in place of intersectingWalls, openings and grids. Example:
        /// OnJoinedWalls true and OnHostedElements false give 3, whatever Grids holds.
        /// </summary>
        private int getModeNumber(WallDimesioningSerializationInfo wdsi)
        {
            if (!wdsi.OnJoinedWalls && !wdsi.OnHostedElements && !wdsi.Grids)
                return 1;
            else if (wdsi.OnHostedElements && !wdsi.OnJoinedWalls)
                return 2;
            else if (wdsi.OnJoinedWalls && !wdsi.OnHostedElements)
                return 3;
            else if (wdsi.OnJoinedWalls && wdsi.OnHostedElements)
                return 4;
            else if (!wdsi.OnJoinedWalls && !wdsi.OnHostedElements && wdsi.Grids)
                return 5;
            return 0;
        }

        /// <summary>
        /// Keeps the selected elements, in selection order, that are in the walls category, are
        /// Wall instances and pass IsWallValid. When nothing is selected or nothing qualifies, it
        /// returns a new empty list, never null.
        /// </summary>
        private List<Wall> GetPreselectedWallList(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            UIDocument uiDoc = new UIDocument(doc);

            List<FamilyInstance> fiList = new List<FamilyInstance>();
            List<FamilyInstance> windowsList = new List<FamilyInstance>();
            List<Wall> wallList = new List<Wall>();
            var elements = BrinoNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
            if (!CollectionUtils.IsNullOrEmptyIList(elements))
            {
                foreach (var item in elements)
                {
                    if (item.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls)
                    {
                        if (item is Wall)
                        {
                            Wall w = item as Wall;
                            // With w typed as Wall, this call binds to the Wall overload, which
                            // rejects curtain walls and walls with a cyclic location curve.
                            if (w != null)
                                if (IsWallValid(w))
                                    wallList.Add(w);

                        }
                    }
                }
            }


            return wallList;
        }


        /// <summary>
        /// Filters the selection the same way as GetPreselectedWallList. It then expands the result
        /// only when exactly one wall qualifies and the active view is a plan view; otherwise the
        /// empty list is returned. The expansion tests every wall in the document and keeps the
        /// valid ones whose type function value, level and Orientation match the selected wall.
        /// Non-linked matches are also selected in the UI. The selected wall is among the results
        /// when it lies on the view's level.
        /// </summary>
        private List<Wall> GetOneOrientationWallList(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            UIDocument uiDoc = new UIDocument(doc);

            // This list stays empty unless the single-wall expansion below runs, and it is what
            // the method returns. The filtered selection itself is never returned.
            List<Wall> wallListToBeDimentioned = new List<Wall>();
            var elements = BrinoNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
            List<Wall> wallListResult = new List<Wall>();
            if (!CollectionUtils.IsNullOrEmptyIList(elements))
            {
                foreach (var item in elements)
                {
                    if (item.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls)
                    {
                        if (item is Wall)
                        {
                            Wall w = item as Wall;
                            if (w != null)
                                if (IsWallValid(w))
                                    wallListResult.Add(w);

                        }
                    }
                }
            }

            //получаем одну нужную стену здесь - выбираем одно направление
            if (wallListResult.Count == 1)
            {
                // Orientation is compared with IsAlmostEqualTo, so parallel walls that face the
                // opposite way are excluded.
                var masterWallWallOrientation = wallListResult.First().Orientation;
                var masterParam = ParameterUtilsAc.GetParameter(wallListResult[0].WallType, BuiltInParameter.FUNCTION_PARAM);
                // The defaults differ: -1 here and -2 for candidates. A wall type without the
                // function parameter therefore never matches another such type. If the selected
                // wall lacks the parameter, no wall passes the function test, not even the
                // selected wall itself.
                var masterParamValue = -1;
                if (masterParam != null)
                {
                    masterParamValue = masterParam.AsInteger();
                }

                View activeView = uiApp.ActiveUIDocument.Document.ActiveView;


                if (IsPlanView(activeView))
                {
                    // GenLevel is the level the plan view is associated with. Walls on any other
                    // level are skipped, even when they are visible in the view.
                    Level activeViewLevel = activeView.GenLevel;
                    // This collector is not scoped to the view, so walls anywhere in the document
                    // are tested. Only the level test ties them to the active view.
                    FilteredElementCollector fec = new FilteredElementCollector(doc);

                    fec.OfCategory(BuiltInCategory.OST_Walls);

                    var elementsToBeSelectedInView = fec.ToElements();


                    List<ElementId> selection = new List<ElementId>();

                    foreach (var item in elementsToBeSelectedInView)
                    {
                        if (item is Wall)
                        {
                            Wall w = item as Wall;
                            if (w != null)
                            {
                                if (IsWallValid(w))
                                {
                                    var currentParam = ParameterUtilsAc.GetParameter(w.WallType, BuiltInParameter.FUNCTION_PARAM);
                                    var currentParamValue = -2;
                                    if (currentParam != null)
                                    {
                                        currentParamValue = currentParam.AsInteger();
                                    }
                                    if (currentParamValue == masterParamValue)
                                    {
                                        if (w.LevelId == activeViewLevel.Id)
                                        {
                                            if (w.Orientation.IsAlmostEqualTo(masterWallWallOrientation))
                                            {
                                                wallListToBeDimentioned.Add(w);

                                                // Linked walls stay in the returned list but are
                                                // left out of the UI selection ids, which hold only
                                                // walls of the host document.
                                                if (!DocumentUtils.IsElementLinked(w, uiDoc))
                                                {
                                                    selection.Add(w.Id);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }


                    // The UI selection is changed only when at least one id was gathered;
                    // otherwise the current selection is left as it is.
                    if (!CollectionUtils.IsNullOrEmptyIList(selection))
                        SelectionUtils.SelectElements(uiDoc, selection, true);

                }
            }

            return wallListToBeDimentioned;
        }

        /// <summary>
        /// Floor, ceiling, engineering and area plans count as plan views. Any other view type,
        /// such as a section, elevation or 3D view, returns false.
        /// </summary>
        private bool IsPlanView(View activeView)
        {
            if (
                activeView.ViewType == ViewType.FloorPlan ||
                activeView.ViewType == ViewType.CeilingPlan ||
                activeView.ViewType == ViewType.EngineeringPlan ||
                activeView.ViewType == ViewType.AreaPlan
                )
                return true;

            return false;
        }

        /// <summary>
        /// Grows a one-wall selection into a selection of nearby walls that match it. The seed wall
        /// comes from the current selection or, when that holds no valid wall, from a pick prompt;
        /// more than one seed wall shows a warning and stops the method. Candidates are the
        /// document's walls that are visible in the active view. They are tested against settings
        /// from the preselected-wall XML file, and the matching non-linked walls become the new
        /// selection.
        /// </summary>
        public void SelectAllSameOrientationWallsInlevel(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            UIDocument uiDoc = new UIDocument(doc);

            List<Wall> wallList = new List<Wall>();
            List<Wall> wallListToBeSelected = new List<Wall>();
            var elements = BrinoNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (!CollectionUtils.IsNullOrEmptyIList(elements))
            {
                foreach (var item in elements)
                {
                    if (item.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls)
                    {
                        if (item is Wall)
                        {
                            Wall w = item as Wall;
                            if (w != null)
                                if (IsWallValid(w))
                                {
                                    wallList.Add(w);
                                    wallListToBeSelected.Add(w);
                                }

                        }
                    }
                }
            }

            //if no selection
            if (wallList.Count == 0)
            {
                Wall manualSelectedWall;
                try
                {
                    // A cancelled pick throws, and the catch below ends the method silently. A
                    // null result means the pick was not a wall with a non-cyclic location curve.
                    manualSelectedWall = this.PromptUserToSelectWall(uiApp);
                    if (manualSelectedWall != null)
                    {
                        wallList.Add(manualSelectedWall);
                        wallListToBeSelected.Add(manualSelectedWall);
                    }
                    else
                        return; //no wall selection
                }
                catch (Exception)
                {
                    return; //no wall selection
                }
            }

            //if more than 1 selection
            if (wallList.Count > 1)
            {
                // Several valid walls are selected. A warning is shown and nothing else happens,
                // because the method ends after this branch whatever the box returns.
                var msg = Localization.GetString("messageSelectOnlyOneWall");
                var caption = Localization.GetString("messageBoxCaptionMessage");
                var result = WinForms.MessageBox.Show(msg, caption, WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Warning, WinForms.MessageBoxDefaultButton.Button1);
                if (result == WinForms.DialogResult.OK)
                    return; //no wall selection
            }
            else if (wallList.Count == 1) //if one selection
            {
                // The seed wall supplies each reference value that candidates are compared with:
                // its facing, its type function value and its wall type.
                var masterWallWallOrientation = wallList.First().Orientation;
                var masterParam = ParameterUtilsAc.GetParameter(wallList[0].WallType, BuiltInParameter.FUNCTION_PARAM);
                var masterParamValue = -1;
                if (masterParam != null)
                {
                    masterParamValue = masterParam.AsInteger();
                }

                //is wall's structural function
                var structuralFunction = wallList[0].WallType;

                View activeView = uiApp.ActiveUIDocument.Document.ActiveView;
                Level activeViewLevel = activeView.GenLevel;


                FilteredElementCollector fec = new FilteredElementCollector(doc);

                fec.OfCategory(BuiltInCategory.OST_Walls);

                var elementsToBeSelectedInView = fec.ToElements();

                // Narrows the document-wide wall list to walls that a collector scoped to the
                // active view also returns. Walls the view does not display are not candidates.
                elementsToBeSelectedInView = IsElementVisibleInView(uiApp.ActiveUIDocument.Document, activeView, elementsToBeSelectedInView);

                // The existing selection is cleared before the new one is built. If no candidate
                // passes the tests, the selection stays empty.
                BrinoNo.ElementUtils.SelectionUtils.ClearSelection(uiDoc);

                List<Element> toBeSelected = new List<Element>();
                List<Element> selection = new List<Element>();

                // Settings come from the preselected-wall dimensioning XML file. If the file
                // cannot be read, the configuration form writes a default configuration and the
                // file is read again.
                DataSetSerializationInfo sddsi = (DataSetSerializationInfo)ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
                //if no config file exists, we create it
                if (sddsi == null)
                {
                    WallDimensioningConfigurationForm.InitializeDefaultConfiguration(uiApp);
                    sddsi = (DataSetSerializationInfo)ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
                }

                // Fallbacks for a missing file or a failed read: all three filter flags on, a
                // maximum line distance of -1 that becomes 0 below, and a span tolerance of 3.9.
                bool architectural = true;
                bool mechanical = true;
                bool structural = true;
                double wallMaxSelectWidth = -1;
                double wallSelectingWidth = 3.9;
                if (sddsi != null)
                {
                    // A file that has tables but no width entries gets one entry per table, each
                    // with the same literal width and named after its table. The file is then
                    // saved and read back, so this and later reads see the entries.
                    if (sddsi.selectingWidth.Count == 0 && sddsi.Ds.Tables.Count != 0)
                    {
                        sddsi.selectingWidth = new List<SelectWidthAndName>();
                        foreach (DataTable dt in sddsi.Ds.Tables)
                        {
                            sddsi.selectingWidth.Add(new SelectWidthAndName(328.083989501, dt.TableName));
                        }

                        ApplicationData.SerializeXml(sddsi, PreselectedWallDimensioningXML.xmlFileName);
                        sddsi = (DataSetSerializationInfo)ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
                    }

                    // The default table's Namespace string is parsed below as the maximum distance
                    // from the seed wall's line. double.Parse uses the current culture's decimal
                    // separator.
                    var layers = sddsi.Ds.Tables[sddsi.DefaultTableName].Namespace;
                    // Every read that can fail sits in one try block, and an exception keeps
                    // whatever was assigned before it. Example: if the distance parses but the
                    // width list is empty, GetByNameWidth throws; the distance keeps its parsed
                    // value while the width and the flags keep their defaults.
                    try
                    {
                        wallMaxSelectWidth = double.Parse(layers);

                        wallSelectingWidth = GetByNameWidth(sddsi.DefaultTableName, sddsi.selectingWidth).selectingWidth;

                        // The list is sorted by name, so when no entry matches the default table
                        // name, GetSelectBySettings falls back to the alphabetically first entry.
                        var selectingLayerList = sddsi.filteringCategoriesAndName.OrderBy(x => x.name).ToList();

                        var selectingLayerInfo = GetSelectBySettings(sddsi.DefaultTableName, selectingLayerList);

                        architectural = selectingLayerInfo.architectural;
                        mechanical = selectingLayerInfo.mechanical;
                        structural = selectingLayerInfo.structural;
                    }
                    catch (Exception)
                    {

                    }
                }

                // A distance that was never set becomes 0, so only walls whose start point lies on
                // the seed wall's infinite line pass the distance test. A parsed value of exactly
                // -1 is treated the same way.
                if (wallMaxSelectWidth == -1)
                {
                    wallMaxSelectWidth = 0;
                }

                Wall masterWallToCompare = wallList[0];
                Line masterWallLine = LocationUtils.GetLocationCurveCurve(masterWallToCompare) as Line;
                // A seed wall whose location is not a straight line ends the method here, after
                // the selection has already been cleared.
                if (masterWallLine == null)
                    return;

                XYZ start = (CurveUtils.GetEndPoint(masterWallLine, 1) - CurveUtils.GetEndPoint(masterWallLine, 0)).Normalize();
                XYZ selectdedWallStartPoint = CurveUtils.GetEndPoint(masterWallLine, 0);
                XYZ selectdedWallEndPoint = CurveUtils.GetEndPoint(masterWallLine, 1);

                // The seed wall's line is extended into an unbound line through its start point
                // along its unit direction. Candidates are measured against this line and against
                // the seed's two end points.
                Line newLine = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(masterWallLine, 0), start);

                IntersectionResult result = null;

                List<ElementId> selectionList = new List<ElementId>();
                // Each candidate must be a valid wall and then pass these tests. Its function
                // value must match when mechanical is set. Its Orientation must match when
                // architectural is set, or be the same or opposite when it is not. Its start point
                // must lie within wallMaxSelectWidth of the seed's line, and it must pass
                // IsWallInSelectingWidth. Its wall type must match when structural is set. The
                // four branches below spell out the mechanical and architectural combinations and
                // repeat the remaining tests unchanged, so any change must be made in all four.
                foreach (var elementToBeSelectedInView in elementsToBeSelectedInView)
                {
                    if (elementToBeSelectedInView is Wall)
                    {
                        Wall v = elementToBeSelectedInView as Wall;
                        if (v != null)
                        {
                            if (IsWallValid(v))
                            {
                                var currentParam = ParameterUtilsAc.GetParameter(v.WallType, BuiltInParameter.FUNCTION_PARAM);
                                var currentParamValue = -2;
                                if (currentParam != null)
                                {
                                    currentParamValue = currentParam.AsInteger();
                                }

                                if (mechanical)
                                {
                                    if (currentParamValue == masterParamValue)
                                    {
                                        if (architectural)
                                        {
                                            if (v.Orientation.IsAlmostEqualTo(masterWallWallOrientation))
                                            {
                                                // Only the candidate's start point is projected for
                                                // the distance test. Example: for a seed along the X
                                                // axis through the origin and a candidate starting
                                                // at (2, 0.5, 0), the distance is 0.5, so the
                                                // candidate passes when the maximum is 0.5 or more.
                                                result = newLine.Project(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(v), 0));
                                                if (result.Distance <= wallMaxSelectWidth)
                                                {
                                                    if (IsWallInSelectingWidth(v, newLine, selectdedWallStartPoint, selectdedWallEndPoint, wallSelectingWidth))
                                                    {
                                                        if (structural)
                                                        {
                                                            //Compare the element type ids of each wall's type to determine if they are the
                                                            //same.
                                                            if (structuralFunction.Id == v.WallType.Id)
                                                            {
                                                                // Linked walls still count as matches in
                                                                // wallListToBeSelected, but only walls of the host
                                                                // document are added to the UI selection ids.
                                                                if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                                {
                                                                    selectionList.Add(v.Id);
                                                                }

                                                                wallListToBeSelected.Add(v);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                            {
                                                                selectionList.Add(v.Id);
                                                            }

                                                            wallListToBeSelected.Add(v);
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                        else
                                        {
                                            // With the orientation flag off, walls facing either
                                            // way along the seed's normal are accepted, so
                                            // parallel walls with flipped facing also pass.
                                            if (v.Orientation.IsAlmostEqualTo(masterWallWallOrientation) || v.Orientation.IsAlmostEqualTo(masterWallWallOrientation.Negate()))
                                            {
                                                result = newLine.Project(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(v), 0));
                                                if (result.Distance <= wallMaxSelectWidth)
                                                {
                                                    if (IsWallInSelectingWidth(v, newLine, selectdedWallStartPoint, selectdedWallEndPoint, wallSelectingWidth))
                                                    {
                                                        if (structural)
                                                        {
                                                            //Compare the element type ids of each wall's type to determine if they are the
                                                            //same.
                                                            if (structuralFunction.Id == v.WallType.Id)
                                                            {
                                                                if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                                {
                                                                    selectionList.Add(v.Id);
                                                                }

                                                                wallListToBeSelected.Add(v);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                            {
                                                                selectionList.Add(v.Id);
                                                            }

                                                            wallListToBeSelected.Add(v);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without the function test, walls of any function value go on
                                    // to the orientation, distance, span and type tests.
                                    if (architectural)
                                    {
                                        if (v.Orientation.IsAlmostEqualTo(masterWallWallOrientation))
                                        {
                                            result = newLine.Project(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(v), 0));
                                            if (result.Distance <= wallMaxSelectWidth)
                                            {
                                                if (IsWallInSelectingWidth(v, newLine, selectdedWallStartPoint, selectdedWallEndPoint, wallSelectingWidth))
                                                {
                                                    if (structural)
                                                    {
                                                        //Compare the element type ids of each wall's type to determine if they are the
                                                        //same.
                                                        if (structuralFunction.Id == v.WallType.Id)
                                                        {
                                                            if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                            {
                                                                selectionList.Add(v.Id);
                                                            }

                                                            wallListToBeSelected.Add(v);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                        {
                                                            selectionList.Add(v.Id);
                                                        }

                                                        wallListToBeSelected.Add(v);
                                                    }
                                                }
                                            }

                                        }
                                    }
                                    else
                                    {
                                        if (v.Orientation.IsAlmostEqualTo(masterWallWallOrientation) || v.Orientation.IsAlmostEqualTo(masterWallWallOrientation.Negate()))
                                        {
                                            result = newLine.Project(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(v), 0));
                                            if (result.Distance <= wallMaxSelectWidth)
                                            {
                                                if (IsWallInSelectingWidth(v, newLine, selectdedWallStartPoint, selectdedWallEndPoint, wallSelectingWidth))
                                                {
                                                    if (structural)
                                                    {
                                                        //Compare the element type ids of each wall's type to determine if they are the
                                                        //same.
                                                        if (structuralFunction.Id == v.WallType.Id)
                                                        {
                                                            if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                            {
                                                                selectionList.Add(v.Id);
                                                            }

                                                            wallListToBeSelected.Add(v);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                        {
                                                            selectionList.Add(v.Id);
                                                        }

                                                        wallListToBeSelected.Add(v);
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The matching host-document walls become the selection; with no matches, the
                // selection stays cleared.
                if (!CollectionUtils.IsNullOrEmptyIList(selectionList))
                    SelectionUtils.SelectElements(uiDoc, selectionList, true);



            }
        }

        /// <summary>
        /// A wall is usable here when its type is not a curtain wall and its location curve is not
        /// cyclic.
        /// </summary>
        public static bool IsWallValid(Wall w)
        {
            return w.WallType.Kind != WallKind.Curtain && !LocationUtils.GetLocationCurveCurve(w).IsCyclic;
        }

        /// <summary>
        /// Selects nearby matching walls the way SelectAllSameOrientationWallsInlevel does, and
        /// also returns them. The returned list holds the seed wall first, then every candidate
        /// that passed, linked walls included. It returns null when no seed wall can be picked or
        /// when more than one is selected. Any exception in the body is swallowed, and the walls
        /// gathered up to that point are returned.
        /// </summary>
        public List<Wall> SelectAllSameOrientationWallsInlevelReturn(UIApplication uiApp)
        {
            // The list is created outside the try block, so the statement after the catch-all can
            // still return whatever was gathered.
            List<Wall> wallListToBeSelected = new List<Wall>();
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                UIDocument uiDoc = new UIDocument(doc);

                List<Wall> wallList = new List<Wall>();

                var elements = BrinoNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

                if (!CollectionUtils.IsNullOrEmptyIList(elements))
                {
                    foreach (var item in elements)
                    {
                        if (item.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls)
                        {
                            if (item is Wall)
                            {
                                Wall w = item as Wall;
                                if (w != null)
                                    if (IsWallValid(w))
                                    {
                                        wallList.Add(w);
                                        wallListToBeSelected.Add(w);
                                    }

                            }
                        }
                    }
                }

                //if no selection
                if (wallList.Count == 0)
                {
                    Wall manualSelectedWall;
                    try
                    {
                        manualSelectedWall = this.PromptUserToSelectWall(uiApp);
                        if (manualSelectedWall != null)
                        {
                            wallList.Add(manualSelectedWall);
                            wallListToBeSelected.Add(manualSelectedWall);
                        }
                        else
                            return null; //no wall selection
                    }
                    catch (Exception)
                    {
                        return null; //no wall selection
                    }
                }

                //if more than 1 selection
                if (wallList.Count > 1)
                {
                    var msg = Localization.GetString("messageSelectOnlyOneWall");
                    var caption = Localization.GetString("messageBoxCaptionMessage");
                    var result = WinForms.MessageBox.Show(msg, caption, WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Warning, WinForms.MessageBoxDefaultButton.Button1);
                    // Returns null right after the warning, whatever the user answers.
                    return null; //no wall selection
                }
                else if (wallList.Count == 1) //if one selection
                {
                    var masterWallWallOrientation = wallList.First().Orientation;
                    var masterParam = ParameterUtilsAc.GetParameter(wallList[0].WallType, BuiltInParameter.FUNCTION_PARAM);
                    var masterParamValue = -1;
                    if (masterParam != null)
                    {
                        masterParamValue = masterParam.AsInteger();
                    }

                    //is wall's structural function
                    var structuralFunction = wallList[0].WallType;

                    View activeView = uiApp.ActiveUIDocument.Document.ActiveView;
                    Level activeViewLevel = activeView.GenLevel;


                    FilteredElementCollector fec = new FilteredElementCollector(doc);

                    fec.OfCategory(BuiltInCategory.OST_Walls);

                    var elementsToBeSelectedInView = fec.ToElements();

                    elementsToBeSelectedInView = IsElementVisibleInView(uiApp.ActiveUIDocument.Document, activeView, elementsToBeSelectedInView);

                    BrinoNo.ElementUtils.SelectionUtils.ClearSelection(uiDoc);

                    List<Element> toBeSelected = new List<Element>();
                    List<Element> selection = new List<Element>();

                    // No default configuration is written when this read fails: sddsi stays null,
                    // and the literal fallbacks below apply.
                    DataSetSerializationInfo sddsi = (DataSetSerializationInfo)ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);

                    bool architectural = true;
                    bool mechanical = true;
                    bool structural = true;
                    double wallMaxSelectWidth = -1;
                    double wallSelectingWidth = 3.9;
                    if (sddsi != null)
                    {
                        if (sddsi.selectingWidth.Count == 0 && sddsi.Ds.Tables.Count != 0)
                        {
                            sddsi.selectingWidth = new List<SelectWidthAndName>();
                            foreach (DataTable dt in sddsi.Ds.Tables)
                            {
                                sddsi.selectingWidth.Add(new SelectWidthAndName(328.083989501, dt.TableName));
                            }

                            ApplicationData.SerializeXml(sddsi, PreselectedWallDimensioningXML.xmlFileName);
                            sddsi = (DataSetSerializationInfo)ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
                        }

                        var layers = sddsi.Ds.Tables[sddsi.DefaultTableName].Namespace;
                        try
                        {
                            wallMaxSelectWidth = double.Parse(layers);

                            wallSelectingWidth = GetByNameWidth(sddsi.DefaultTableName, sddsi.selectingWidth).selectingWidth;

                            var index = sddsi.Ds.Tables.IndexOf(sddsi.DefaultTableName);

                            var selectingLayerList = sddsi.filteringCategoriesAndName.OrderBy(x => x.name).ToList();

                            var selectingLayerInfo = GetSelectBySettings(sddsi.DefaultTableName, selectingLayerList);

                            architectural = selectingLayerInfo.architectural;
                            mechanical = selectingLayerInfo.mechanical;
                            structural = selectingLayerInfo.structural;
                        }
                        catch (Exception)
                        {

                        }
                    }


                    if (wallMaxSelectWidth == -1)
                    {
                        wallMaxSelectWidth = 0;
                    }

                    Wall masterWallToCompare = wallList[0];
                    Line masterWallLine = LocationUtils.GetLocationCurveCurve(masterWallToCompare) as Line;

                    XYZ start = (CurveUtils.GetEndPoint(masterWallLine, 1) - CurveUtils.GetEndPoint(masterWallLine, 0)).Normalize();
                    XYZ selectdedWallStartPoint = CurveUtils.GetEndPoint(masterWallLine, 0);
                    XYZ selectdedWallEndPoint = CurveUtils.GetEndPoint(masterWallLine, 1);

                    Line newLine = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(masterWallLine, 0), start);

                    IntersectionResult result = null;

                    List<ElementId> selectionList = new List<ElementId>();
                    // The seed wall was added to the list above. It also passes its own tests when
                    // it is visible in the view and has a function value, so it can appear twice
                    // in the returned list.
                    foreach (var elementToBeSelectedInView in elementsToBeSelectedInView)
                    {
                        if (elementToBeSelectedInView is Wall)
                        {
                            Wall v = elementToBeSelectedInView as Wall;
                            if (v != null)
                            {
                                if (IsWallValid(v))
                                {
                                    var currentParam = ParameterUtilsAc.GetParameter(v.WallType, BuiltInParameter.FUNCTION_PARAM);
                                    var currentParamValue = -2;
                                    if (currentParam != null)
                                    {
                                        currentParamValue = currentParam.AsInteger();
                                    }

                                    if (mechanical)
                                    {
                                        if (currentParamValue == masterParamValue)
                                        {
                                            if (architectural)
                                            {
                                                if (v.Orientation.IsAlmostEqualTo(masterWallWallOrientation))
                                                {
                                                    result = newLine.Project(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(v), 0));
                                                    if (result.Distance <= wallMaxSelectWidth)
                                                    {
                                                        if (IsWallInSelectingWidth(v, newLine, selectdedWallStartPoint, selectdedWallEndPoint, wallSelectingWidth))
                                                        {
                                                            if (structural)
                                                            {
                                                                //Compare the element type ids of each wall's type to determine if they are the
                                                                //same.
                                                                if (structuralFunction.Id == v.WallType.Id)
                                                                {
                                                                    if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                                    {
                                                                        selectionList.Add(v.Id);
                                                                    }

                                                                    wallListToBeSelected.Add(v);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                                {
                                                                    selectionList.Add(v.Id);
                                                                }

                                                                wallListToBeSelected.Add(v);
                                                            }
                                                        }
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                if (v.Orientation.IsAlmostEqualTo(masterWallWallOrientation) || v.Orientation.IsAlmostEqualTo(masterWallWallOrientation.Negate()))
                                                {
                                                    result = newLine.Project(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(v), 0));
                                                    if (result.Distance <= wallMaxSelectWidth)
                                                    {
                                                        if (IsWallInSelectingWidth(v, newLine, selectdedWallStartPoint, selectdedWallEndPoint, wallSelectingWidth))
                                                        {
                                                            if (structural)
                                                            {
                                                                //Compare the element type ids of each wall's type to determine if they are the
                                                                //same.
                                                                if (structuralFunction.Id == v.WallType.Id)
                                                                {
                                                                    if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                                    {
                                                                        selectionList.Add(v.Id);
                                                                    }

                                                                    wallListToBeSelected.Add(v);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                                {
                                                                    selectionList.Add(v.Id);
                                                                }

                                                                wallListToBeSelected.Add(v);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (architectural)
                                        {
                                            if (v.Orientation.IsAlmostEqualTo(masterWallWallOrientation))
                                            {
                                                result = newLine.Project(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(v), 0));
                                                if (result.Distance <= wallMaxSelectWidth)
                                                {
                                                    if (IsWallInSelectingWidth(v, newLine, selectdedWallStartPoint, selectdedWallEndPoint, wallSelectingWidth))
                                                    {
                                                        if (structural)
                                                        {
                                                            //Compare the element type ids of each wall's type to determine if they are the
                                                            //same.
                                                            if (structuralFunction.Id == v.WallType.Id)
                                                            {
                                                                if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                                {
                                                                    selectionList.Add(v.Id);
                                                                }

                                                                wallListToBeSelected.Add(v);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                            {
                                                                selectionList.Add(v.Id);
                                                            }

                                                            wallListToBeSelected.Add(v);
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                        else
                                        {
                                            if (v.Orientation.IsAlmostEqualTo(masterWallWallOrientation) || v.Orientation.IsAlmostEqualTo(masterWallWallOrientation.Negate()))
                                            {
                                                result = newLine.Project(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(v), 0));
                                                if (result.Distance <= wallMaxSelectWidth)
                                                {
                                                    if (IsWallInSelectingWidth(v, newLine, selectdedWallStartPoint, selectdedWallEndPoint, wallSelectingWidth))
                                                    {
                                                        if (structural)
                                                        {
                                                            //Compare the element type ids of each wall's type to determine if they are the
                                                            //same.
                                                            if (structuralFunction.Id == v.WallType.Id)
                                                            {
                                                                if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                                {
                                                                    selectionList.Add(v.Id);
                                                                }

                                                                wallListToBeSelected.Add(v);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (!DocumentUtils.IsElementLinked(v, uiDoc))
                                                            {
                                                                selectionList.Add(v.Id);
                                                            }

                                                            wallListToBeSelected.Add(v);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(selectionList))
                        SelectionUtils.SelectElements(uiDoc, selectionList, true);



                }
            }
            catch { }
            // Reached either normally or after the catch-all, so callers may get a list that is
            // only partly filled but always starts with the seed wall.
            return wallListToBeSelected;
        }

        /// <summary>
        /// Projects each end point of the candidate onto the seed's unbound line. The candidate is
        /// accepted when either projection lies within wallSelectingWidth of either seed end point.
        /// Example: for a seed from (0,0,0) to (10,0,0) and a width of 3.9, an end projecting to x
        /// = 12 is 2 from the seed's end and passes. A candidate from x = 4 to 6 fails, because
        /// both of its projections are more than 3.9 from both seed ends.
        /// </summary>
        private bool IsWallInSelectingWidth(Wall w, Line newLineUnbound, XYZ selectdedWallStartPoint, XYZ selectdedWallEndPoint, double wallSelectingWidth)
        {
            var result = newLineUnbound.Project(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(w), 0));
            {
                if (result.XYZPoint.DistanceTo(selectdedWallStartPoint) <= wallSelectingWidth || result.XYZPoint.DistanceTo(selectdedWallEndPoint) <= wallSelectingWidth)
                    return true;
            }

            result = newLineUnbound.Project(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(w), 1));
            {
                if (result.XYZPoint.DistanceTo(selectdedWallStartPoint) <= wallSelectingWidth || result.XYZPoint.DistanceTo(selectdedWallEndPoint) <= wallSelectingWidth)
                    return true;
            }

            return false;
        }


        /// <summary>
        /// Searches the list in order for the first entry whose name equals the given name, using
        /// case-sensitive ordinal comparison. When nothing matches, the first entry is returned. An
        /// empty list makes fca[0] throw ArgumentOutOfRangeException, which the callers in this
        /// class catch.
        /// </summary>
        public static FilteringCategoriesAndName GetSelectBySettings(string name, List<FilteringCategoriesAndName> fca)
        {
            foreach (var item in fca)
            {
                if (item.name == name)
                    return item;
            }
            return fca[0];
        }

        /// <summary>
        /// Uses the same lookup and fallback as GetSelectBySettings, but for width entries.
        /// Example: searching entries A and B for C returns the entry that comes first in list
        /// order, because this list is not sorted before the call.
        /// </summary>
        private SelectWidthAndName GetByNameWidth(string p, List<SelectWidthAndName> fca)
        {
            foreach (var item in fca)
            {
                if (item.name == p)
                    return item;
            }
            return fca[0];
        }

        /// <summary>
        /// Lets the user pick one element through a selection filter limited to the walls category.
        /// PickObject throws OperationCanceledException when the pick is cancelled, and callers
        /// catch it. A pick that resolves to a non-Wall, or to a wall with a cyclic location curve,
        /// yields null. Only the cyclic test of IsWallValid is repeated here; the wall kind is not
        /// checked.
        /// </summary>
        private Wall PromptUserToSelectWall(UIApplication uiApp)
        {
            var categories = new List<int>();
            categories.Add((int)BuiltInCategory.OST_Walls);

            var f = new DimensionSelectionFilter();
            f.setFilterCategories(categories);
            //Prompt the user to select a wall

            var msg = Localization.GetString("messagePickWall");
            var selections = uiApp.ActiveUIDocument.Selection.PickObject(ObjectType.Element, f, msg);
            // A static helper on the form turns the picked reference into an element of the active
            // document.
            var selectedElement = FormCategoryShowDataForm.GetElementFromReference(selections, uiApp.ActiveUIDocument.Document);
            if (selectedElement is Wall)
            {
                if (!LocationUtils.GetLocationCurveCurve(selectedElement).IsCyclic)
                    return selectedElement as Wall;
            }
            return null;
        }
        /// <summary>
        /// Keeps the elements of foundElements, in their original order, whose ids appear among the
        /// non-type elements returned by a collector scoped to the view. Each lookup is a linear
        /// Any over that collection, so the cost grows with the product of the two counts.
        /// </summary>
        private List<Element> IsElementVisibleInView(Document doc, View view, IList<Element> foundElements)
        {
            var elementInOrientationVisible = new FilteredElementCollector(doc, view.Id).WhereElementIsNotElementType().ToElements();

            List<Element> intersected = new List<Element>();

            foreach (var foundElement in foundElements)
            {
                if (elementInOrientationVisible.Any(x => x.Id == foundElement.Id))
                {
                    intersected.Add(foundElement);
                }
            }
            return intersected;
        }

        /// <summary>
        /// Builds a fixed settings object from nine literal flags and reads no file, so every
        /// caller gets the same values on every call.
        /// </summary>
        public WallDimesioningSerializationInfo DeserializeSettings()
        {
            var wdsi = new WallDimesioningSerializationInfo(true, true, true, false, false, true, false, false, true);
            return wdsi;
        }
        #endregion

        #region AnalyzeWalls
        /// <summary>
        /// Unites the solids of the first two selected elements with a Boolean union. At least two
        /// elements must be selected, because elemList[1] is read without a count check, and each
        /// of them needs a solid that GetGeometry can find.
        /// </summary>
        internal void AnalyzeRevitDimension(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            UIDocument uiDoc = new UIDocument(doc);

            List<Wall> wallList = new List<Wall>();
            List<Element> elemList = new List<Element>();
            var elements = BrinoNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (!CollectionUtils.IsNullOrEmptyIList(elements))
            {
                CombinableElementArray CEA = new CombinableElementArray();

                foreach (var item in elements)
                {
                    elemList.Add(item);
                }
                // GetGeometry takes the first solid with positive volume from each element, in the
                // order the elements were selected.
                Solid solid1 = GetGeometry(elemList[0]);
                Solid solid2 = GetGeometry(elemList[1]);

                Solid combined = BooleanOperationsUtils.ExecuteBooleanOperation(solid1, solid2, BooleanOperationsType.Union);
            }
        }
        #endregion
        /// <summary>
        /// Returns the first solid with positive volume, found either directly in the element's
        /// geometry or inside a geometry instance, and skips zero-volume solids along the way.
        /// Instance geometry comes from GetInstanceGeometry, so such a solid is in model
        /// coordinates. Returns null when no solid qualifies. Default Options are used.
        /// </summary>
        private Solid GetGeometry(Element e)
        {
            // Get the geometry
            GeometryElement geom = e.get_Geometry(new Options());

            //iterate over the geometry to separate the Solid geometry
            foreach (GeometryObject obj in geom)
            {
                if (obj is Solid)
                {
                    Solid solid = (Solid)obj;
                    if (solid.Volume > 0)
                    {
                        return solid;
                    }
                }
                // Only one level of nesting is searched: instances inside an instance are not
                // entered.
                if (obj is GeometryInstance)
                {
                    GeometryInstance geomInstance = (GeometryInstance)obj;
                    GeometryElement geomElem = geomInstance.GetInstanceGeometry();
                    foreach (GeometryObject geob in geomElem)
                    {
                        if (geob is Solid)
                        {
                            Solid solid = (Solid)geob;
                            if (solid.Volume > 0)
                            {
                                return solid;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first 3D view in collector order that is not a template. First throws
        /// InvalidOperationException when the document has no such view.
        /// </summary>
        public View3D Get3DView(UIApplication _uiApp)
        {
            FilteredElementCollector collector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            Func<View3D, bool> isNotTemplate = v3 => !v3.IsTemplate;

            collector.OfClass(typeof(View3D));
            View3D image3dView = collector.Cast<View3D>().First<View3D>(isNotTemplate);

            return image3dView;
        }

        /// <summary>
        /// Applies the Wall overload to walls only. Any other element yields true, and so does a
        /// wall whose check throws. Arguments typed as Wall bind to the other overload at compile
        /// time, so this one runs only for Element-typed arguments.
        /// </summary>
        public static bool IsWallValid(Element el)
        {
            try
            {
                if (el is Wall)
                {
                    Wall w = el as Wall;
                    return IsWallValid(w);
                }
            }
            catch
            {

            }

            return true;
        }
    }
}
