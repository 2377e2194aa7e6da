/*
 * Two interactive dimensioning routines that both start by building the same category table and
 * the same FormCategoryShowDataForm, which then carries state between its calls. test gathers the
 * same-orientation walls on the level, puts the form into multiple-wall mode and has the user pick
 * a dimension point. It then dimensions the walls using the supplied serialization info.
 * ElementDimensioning loads saved category settings, either passed in or persisted, and turns each
 * row's flags into a DimensionCreationMode per category. It builds a category filter from those
 * rows, then has the user pick a point and the elements to dimension.
 */
#region Namespaces
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using BrinoNo.Revit.SmartDimensions.Core;
using BrinoNo.Revit.SmartDimensions.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Exceptions;
#endregion

namespace BrinoNo.Revit.SmartDimensions.Common
{
    public class AutoSelecterDebug
    {
        public AutoSelecterDebug()
        {
        }

        public void test(Autodesk.Revit.UI.UIApplication uiApp, DataSetSerializationInfo dataSSI)
        {

            Document doc = uiApp.ActiveUIDocument.Document;
            Autodesk.Revit.UI.UIDocument uidoc = new Autodesk.Revit.UI.UIDocument(doc);

            bool[] hideCheckbox = new bool[1];
            hideCheckbox[0] = false;

            // Three widths are given for six column names, so only the first three columns get an
            // explicit width.
            int[] gridWidth = { 10, 150, 65 };

            string[] columnNames = { "Category Id", "Category Name", Ac.Mui.Localization.GetString("columnHeaderAutoDimension"), "Between Elements", "On Element", Ac.Mui.Localization.GetString("columnHeaderCenterLine") };
            bool[] secondModeSelect = { true, true, false, true, true, true };
            DimensionCategorysList dimCategorysList = new DimensionCategorysList();
            var dimCategorys = dimCategorysList.getDimensionCategorysList();
            DataTable dt = dimCategorysList.getDimensionsDataTable(dimCategorys, uiApp);
            // Four boolean option columns are appended to the category table returned by
            // getDimensionsDataTable.
            dt.Columns.Add("Auto Dimension", typeof(bool));
            dt.Columns.Add("Between Elements", typeof(bool));
            dt.Columns.Add("On Element", typeof(bool));
            dt.Columns.Add("Center Line", typeof(bool));

            FormCategoryShowDataForm dimCategoriesForm = new FormCategoryShowDataForm(dt.DefaultView, "Dimensions", DataGridViewSelectionMode.FullRowSelect, hideCheckbox, gridWidth, columnNames);
            dimCategoriesForm.setCommandData(uiApp);

            List<DimensionCategoriesInfo> dimCategoriesInfoList = new List<DimensionCategoriesInfo>();
            // Maps each category to its dimension mode. Here it is filled only from
            // dimCategoriesInfoList, which has no entries at this point, so it reaches the final
            // call empty.
            Dictionary<ElementId, DimensionCreationMode> dimMode = new Dictionary<ElementId, DimensionCreationMode>();

            List<ElementFilter> categoryIdList = new List<ElementFilter>();
            List<int> categoryIntList = new List<int>();

            foreach (var cs in dimCategoriesInfoList)
            {
                ElementCategoryFilter PickFilter = new ElementCategoryFilter(new ElementId(cs.CategoryId));
                categoryIdList.Add(PickFilter);
                categoryIntList.Add(cs.CategoryId);
                dimMode.Add(new ElementId(cs.CategoryId), cs.DimensionMode);
            }

            // The filter list is rebuilt from four fixed categories: walls, doors, windows and
            // structural framing. They are OR-combined on the following lines.
            categoryIdList.Clear();
            ElementCategoryFilter ecfwall = new ElementCategoryFilter((BuiltInCategory)BuiltInCategory.OST_Walls);
            ElementCategoryFilter ecfdoor = new ElementCategoryFilter((BuiltInCategory)BuiltInCategory.OST_Doors);
            ElementCategoryFilter ecfwindow = new ElementCategoryFilter((BuiltInCategory)BuiltInCategory.OST_Windows);
            ElementCategoryFilter ecfframing = new ElementCategoryFilter((BuiltInCategory)BuiltInCategory.OST_StructuralFraming);
            categoryIdList.Add(ecfwall);
            categoryIdList.Add(ecfdoor);
            categoryIdList.Add(ecfwindow);
            categoryIdList.Add(ecfframing);
            bool selectionDone = false;
            LogicalOrFilter combinedPickFilter = new LogicalOrFilter(categoryIdList);

            // Grid joining is switched on before any selection, so it is already in force when the
            // walls are dimensioned.
            dimCategoriesForm.joinGridDimensions = true;
            Hellper geometryUtilities = new Hellper();

            // A null or empty wall list ends the routine silently, without prompting the user.
            var project = geometryUtilities.SelectAllSameOrientationWallsInlevelReturn(uiApp);
            if (project == null)
            {
                return;
            }
            else if (project.Count == 0)
            {
                return;
            }


            // The form gets the whole wall list plus its first wall as the single-wall reference;
            // project[0] is safe because the empty case has already returned.
            dimCategoriesForm.multipleWallSelectMode = true;
            dimCategoriesForm.multipleWallList = project;
            dimCategoriesForm.oneOfMultipleWall = project[0];

            // Only cancellation and InvalidOperationException are caught on this first attempt, so
            // any other exception leaves the method.
            try
            {
                selectionDone = dimCategoriesForm.PickDimensionPointMultipleWallsPreselected();
                if (!selectionDone)
                {
                    return;
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException ex)
            {
                return;
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException ex)
            {
                // After an InvalidOperationException a new workplane is created and assigned, and
                // the pick is tried exactly once more; a cancel or any failure on that retry
                // returns without dimensioning.
                dimCategoriesForm.CreateAndAssignNewWorkplane();
                try
                {
                    selectionDone = dimCategoriesForm.PickDimensionPointMultipleWallsPreselected();
                    if (!selectionDone)
                    {
                        return;
                    }
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException ex1)
                {
                    return;
                }
                catch (System.Exception ex1)
                {
                    return;
                }
            }

            // The literal flags are passed straight through to the form, along with the caller's
            // dataSSI, which may be null.
            dimCategoriesForm.MultipleWallsDimensionigFromXML(dimMode, false, 0, false, true, false, dataSSI);



        }
        /// <summary>
        /// Returns Succeeded when the user cancels or when there is nothing to dimension, and
        /// Failed only when point picking throws for a reason other than cancellation.
        /// </summary>
        public Autodesk.Revit.UI.Result ElementDimensioning(Autodesk.Revit.UI.UIApplication uiApp, DataSetSerializationInfo dataSSI)
        {

            bool[] hideCheckbox = new bool[1];
            hideCheckbox[0] = false;

            int[] gridWidth = { 10, 150, 65 };

            string[] columnNames = { "Category Id", "Category Name", Ac.Mui.Localization.GetString("columnHeaderAutoDimension"), "Between Elements", "On Element", Ac.Mui.Localization.GetString("columnHeaderCenterLine") };
            bool[] secondModeSelect = { true, true, false, true, true, true };
            DimensionCategorysList dimCategorysList = new DimensionCategorysList();
            var dimCategorys = dimCategorysList.getDimensionCategorysList();
            DataTable dt = dimCategorysList.getDimensionsDataTable(dimCategorys, uiApp);
            dt.Columns.Add("Auto Dimension", typeof(bool));
            dt.Columns.Add("Between Elements", typeof(bool));
            dt.Columns.Add("On Element", typeof(bool));
            dt.Columns.Add("Center Line", typeof(bool));

            FormCategoryShowDataForm dimCategoriesForm = new FormCategoryShowDataForm(dt.DefaultView, "Dimensions", DataGridViewSelectionMode.FullRowSelect, hideCheckbox, gridWidth, columnNames);
            dimCategoriesForm.setCommandData(uiApp);
            DataView dv = null;


            var dataSerializationInfo = dataSSI;

            // A null argument falls back to the persisted settings; if those are also null, the
            // warning branch below ends the command.
            if (dataSerializationInfo == null)
            {
                dataSerializationInfo = DataSetSerializationInfo.GetPersited();
            }
            if (dataSerializationInfo != null)
            {
                // Rows are read from the saved DataSet's default table, not from dt; dt only feeds
                // the form.
                dv = dataSerializationInfo.Ds.Tables[dataSerializationInfo.DefaultTableName].DefaultView;
                var displayExpression = dataSerializationInfo.Ds.Tables[dataSerializationInfo.DefaultTableName].DisplayExpression;
                // The table's DisplayExpression stores a boolean as text. bool.Parse accepts only
                // "True" or "False", case-insensitive, and throws FormatException on anything
                // else, which is not caught here.
                bool kilnoti = bool.Parse(displayExpression);
                dimCategoriesForm.checkBoxKilnoti.Checked = kilnoti;
                // The default table's position in the DataSet selects the matching
                // oneDimensionLine entry. Any exception, such as an index past the end, leaves the
                // checkbox as it was.
                int nIndex = dataSerializationInfo.Ds.Tables.IndexOf(dataSerializationInfo.Ds.Tables[dataSerializationInfo.DefaultTableName]);

                try
                {
                    dimCategoriesForm.checkBoxOneDimensionLine.Checked = dataSerializationInfo.oneDimensionLine[nIndex];
                }
                catch (System.Exception ex)
                {

                }
            }
            else
            {
                // The dialog has only an OK button, and both branches below return Succeeded
                // without dimensioning.
                DialogResult result = MessageBox.Show(Ac.Mui.Localization.GetString("messageNoDefaultPreselectedWallSettings"), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.OK)
                {
                    return Autodesk.Revit.UI.Result.Succeeded;

                }
                return Autodesk.Revit.UI.Result.Succeeded;


            }

            List<DimensionCategoriesInfo> dimCategoriesInfoList = new List<DimensionCategoriesInfo>();

            bool isGridDimensioning = false;

            // dv.Table is the view's whole underlying table, so every row is read, including rows
            // the view itself might filter out.
            foreach (var dataRow in dv.Table.AsEnumerable())
            {
                DimensionCategoriesInfo newDimensionCategoriesInfo = new DimensionCategoriesInfo();
                // Column 0 must hold an int and column 1 a string; unlike the option columns,
                // these casts are not guarded.
                newDimensionCategoriesInfo.CategoryId = (int)dataRow[0];
                newDimensionCategoriesInfo.CategoryName = (string)dataRow[1];
                newDimensionCategoriesInfo.DimensionMode = DimensionCreationMode.None;
                var autoDim = false;
                var betweenElements = false;
                var onElement = false;
                var centerLine = false;
                // A DBNull or non-bool cell makes the cast throw, so each guard turns that into
                // false. Columns are read as 2 for onElement, 3 for autoDim, 4 for betweenElements
                // and 5 for centerLine.
                try
                {
                    autoDim = (bool)dataRow[3];
                }
                catch (System.Exception ex)
                {
                    autoDim = false;
                }
                try
                {
                    betweenElements = (bool)dataRow[4];
                }
                catch (System.Exception ex)
                {

                    betweenElements = false;
                }
                try
                {
                    onElement = (bool)dataRow[2];
                }
                catch (System.Exception ex)
                {
                    onElement = false;
                }
                try
                {
                    centerLine = (bool)dataRow[5];
                }
                catch (System.Exception ex)
                {

                    centerLine = false;
                }

                // Mode mapping: autoDim with betweenElements gives FaceToFace, autoDim alone gives
                // BetweenElements, betweenElements alone gives OnlyOnElements, and neither gives
                // OnlyAutoDimension. The last test is always true when it is reached.
                if ((autoDim) & (betweenElements))
                {
                    newDimensionCategoriesInfo.DimensionMode = DimensionCreationMode.FaceToFace;
                }
                else if ((autoDim))
                {
                    newDimensionCategoriesInfo.DimensionMode = DimensionCreationMode.BetweenElements;
                }
                else if ((betweenElements))
                {
                    newDimensionCategoriesInfo.DimensionMode = DimensionCreationMode.OnlyOnElements;
                }
                else if (!autoDim & !betweenElements)
                {
                    newDimensionCategoriesInfo.DimensionMode = DimensionCreationMode.OnlyAutoDimension;
                }

                // A row is kept only if at least one of its first three flags is set, and
                // centerLine then overrides the mode. Example: onElement true and the others false
                // gives OnlyAutoDimension and the row is kept; adding centerLine true makes it
                // CenterLine.
                if ((autoDim | betweenElements | onElement))
                {
                    if (centerLine)
                    {
                        newDimensionCategoriesInfo.DimensionMode = DimensionCreationMode.CenterLine;
                    }
                    dimCategoriesInfoList.Add(newDimensionCategoriesInfo);
                    // A kept Grids row switches the element pick into grid dimensioning.
                    if (newDimensionCategoriesInfo.CategoryId == (int)BuiltInCategory.OST_Grids)
                    {
                        isGridDimensioning = true;
                    }
                }
                
            }

            Dictionary<ElementId, DimensionCreationMode> dimMode = new Dictionary<ElementId, DimensionCreationMode>();

            List<ElementFilter> categoryIdList = new List<ElementFilter>();
            List<int> categoryIntList = new List<int>();

            foreach (var cs in dimCategoriesInfoList)
            {
                ElementCategoryFilter PickFilter = new ElementCategoryFilter(new ElementId(cs.CategoryId));
                categoryIdList.Add(PickFilter);
                categoryIntList.Add(cs.CategoryId);
                // Dictionary.Add throws ArgumentException if the saved table holds the same
                // category id twice.
                dimMode.Add(new ElementId(cs.CategoryId), cs.DimensionMode);
            }

            dimCategoriesForm.InitializeCategoriesOnlyCenterLineList();
            LogicalOrFilter combinedPickFilter = null;
            // With no kept categories there is nothing to filter on, so the command returns
            // Succeeded before any picking.
            if (categoryIdList.Count != 0)
            {
                combinedPickFilter = new LogicalOrFilter(categoryIdList);
            }
            else { return Autodesk.Revit.UI.Result.Succeeded; }

            try
            {
                dimCategoriesForm.getPointAndLastElement(categoryIntList);
            }
            catch (OperationCanceledException ex)
            {
                return Autodesk.Revit.UI.Result.Succeeded;

            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException ex)
            {
                // Same recovery as in test: a new workplane, then a single retry whose failure
                // returns Failed.
                dimCategoriesForm.CreateAndAssignNewWorkplane();
                try
                {
                    dimCategoriesForm.getPointAndLastElement(categoryIntList);
                }
                catch (System.Exception ex1)
                {
                    return Autodesk.Revit.UI.Result.Failed;
                }
            }
            catch (System.Exception ex)
            {
                return Autodesk.Revit.UI.Result.Failed;
            }
            // Runs only after a successful point pick. The checkbox is adjusted for the view type,
            // then elements are picked with the combined filter, the per-category modes and the
            // grid flag.
            dimCategoriesForm.SetCbKiltontiByViewType();
            dimCategoriesForm.pickPointPickElement(combinedPickFilter, dimMode, isGridDimensioning);


            return Autodesk.Revit.UI.Result.Succeeded;

        }

    }
}
