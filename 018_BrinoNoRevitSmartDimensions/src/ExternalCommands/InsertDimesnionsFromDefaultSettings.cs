/*
 * Runs dimensioning from the saved default settings. It builds the category table and the category
 * form, then loads the persisted settings. If none exist, it shows a warning and returns. Each
 * saved row becomes a DimensionCreationMode for its category, and rows with no option set are
 * dropped. The kept categories feed a LogicalOrFilter and a category-to-mode map. The form then
 * takes a point and a last element, retrying once after creating a work plane if Revit reports an
 * invalid operation. Finally it runs the picking with the filter and the map.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.SmartDimensions.Common;
using BrinoNo.Revit.SmartDimensions.Forms;

namespace BrinoNo.Revit.SmartDimensions.ExternalCommands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class InsertDimesnionsFromDefaultSettings
    {
        /// <summary>
        /// Launches fresh form that collects dimensions data and completes dimensioning by clicking on the elements.
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public static Result InsertDimesnionsUsingDefaultSettings(UIApplication uiApp, ref string message, ElementSet elements)
        {
            // User interaction with forms
            // Selection and LeveledVisibility form data set.

            bool[] isAUTO = { false };

            // Column widths and localized headers for the form. Header order matches the row cells
            // read below: id, name, auto, between, on element, centre line.
            int[] widthCollum = {10, 150, 65};
            string[] headerForColumnsDescription = {"Category Id", "Category Name", Ac.Mui.Localization.GetString("columnHeaderAutoDimension"), "Between Elements", "On Element", Ac.Mui.Localization.GetString("columnHeaderCenterLine")};
            bool[] columnsVisibility = {true, true, false, true, true, true};


            var CatetegoryList = new DimensionCategorysList();
            var tempDimensionInfos = CatetegoryList.getDimensionCategorysList();

            var originalDataTable = CatetegoryList.getDimensionsDataTable(tempDimensionInfos, uiApp);

            // Adds the four option columns after id and name, so they sit at indices 2 to 5.
            originalDataTable.Columns.Add("Auto Dimension", typeof(Boolean));
            originalDataTable.Columns.Add("Between Elements", typeof(Boolean));
            originalDataTable.Columns.Add("On Element", typeof(Boolean));
            originalDataTable.Columns.Add("Center Line", typeof(Boolean));

            var dataSSItemp = new FormCategoryShowDataForm(
                originalDataTable.DefaultView, 
                "Dimensions",
                DataGridViewSelectionMode.FullRowSelect, 
                isAUTO, 
                widthCollum, 
                headerForColumnsDescription);
             
            dataSSItemp.setCommandData(uiApp);

            DataView dataViewInput = null;
            // Saved settings come from DataSetSerializationInfo. Their default table replaces the
            // freshly built one as the source of row data.
            var resultedData = DataSetSerializationInfo.GetPersited();

            if (resultedData != null)
            {
                dataViewInput = resultedData.Ds.Tables[resultedData.DefaultTableName].DefaultView;

                var elementFilteringMode = resultedData.Ds.Tables[resultedData.DefaultTableName].DisplayExpression;
                // The table's DisplayExpression stores the checkbox state as text. bool.Parse
                // accepts only "True" or "False" regardless of case, and throws on anything else,
                // including null.
                var isKilnotiBool = bool.Parse(elementFilteringMode);
                dataSSItemp.checkBoxKilnoti.Checked = isKilnotiBool;

                // The default table's index in the data set selects its entry in oneDimensionLine.
                // A missing entry leaves the checkbox unchanged.
                var idxdata = resultedData.Ds.Tables.IndexOf(resultedData.Ds.Tables[resultedData.DefaultTableName]);

                try
                {
                    dataSSItemp.checkBoxOneDimensionLine.Checked = resultedData.oneDimensionLine[idxdata];
                }
                catch (Exception e)
                {
                   ;
                }
            }
            else
            {
                var resulmessage = MessageBox.Show(Ac.Mui.Localization.GetString("messageNoDefaultPreselectedWallSettings"),
                    Ac.Mui.Localization.GetString("messageBoxCaptionMessage"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
 
                // Whatever the answer, the command ends as Succeeded without dimensioning.
                if (resulmessage == DialogResult.OK)
                {
                    return Result.Succeeded;
                }
                return Result.Succeeded;
            }


            //==========================================================
            //=========Validate and cheking for the categoty list =======
            //==========================================================


            var categoryInfoIdNames = new List<DimensionCategoriesInfo>();
            bool DimensionLevelsIsIncluded = false;

            // Every cell read as bool falls back to false when the cast fails, for example on an
            // empty (DBNull) cell.
            foreach (var rowItem in dataViewInput.Table.AsEnumerable())
            {
                var tempInstanceDimensionInfo = new DimensionCategoriesInfo();

                tempInstanceDimensionInfo.CategoryId = (int) rowItem[0];
                tempInstanceDimensionInfo.CategoryName = (string) rowItem[1];
                tempInstanceDimensionInfo.DimensionMode = DimensionCreationMode.None;

                bool isBetweenElements = false;
                bool isOnElement = false;
                bool isAutoDimension = false;
                bool isCenterLine = false;

                try
                {
                    isBetweenElements = ((bool) rowItem[3]);
                }
                catch (Exception exception)
                {
                    isBetweenElements = false;
                }

                try
                {
                    isOnElement = ((bool) rowItem[4]);
                }
                catch (Exception exception)
                {
                    isOnElement = false;
                }

                try
                {
                    isAutoDimension = ((bool)rowItem[2]);
                }
                catch (Exception exception)
                {
                    isAutoDimension = false;
                }

                try
                {
                    isCenterLine = ((bool) rowItem[5]);
                }
                catch (Exception exception)
                {
                    isCenterLine = false;
                }

                // Between plus on-element gives FaceToFace; one of them alone gives its own mode;
                // neither gives OnlyAutoDimension.
                if (isBetweenElements && isOnElement)
                {
                    tempInstanceDimensionInfo.DimensionMode = DimensionCreationMode.FaceToFace;
                    
                }
                else if (isBetweenElements)
                {
                    tempInstanceDimensionInfo.DimensionMode = DimensionCreationMode.BetweenElements;
                }
                else if (isOnElement)
                {
                    tempInstanceDimensionInfo.DimensionMode = DimensionCreationMode.OnlyOnElements;
                }
                else if (!isBetweenElements && !isOnElement)
                {
                    tempInstanceDimensionInfo.DimensionMode = DimensionCreationMode.OnlyAutoDimension;
                   
                }

                // A row is kept only if auto, between or on-element is set. Centre line then
                // overrides the mode. Example: only auto set gives OnlyAutoDimension; all false
                // skips the row.
                if (isBetweenElements || isOnElement || isAutoDimension)
                {
                    if (isCenterLine)
                    {
                        tempInstanceDimensionInfo.DimensionMode = DimensionCreationMode.CenterLine;
                    }


                    categoryInfoIdNames.Add(tempInstanceDimensionInfo);

                    // The flag passed to the final pick is set only when the Grids category is
                    // kept.
                    if (tempInstanceDimensionInfo.CategoryId == (int) BuiltInCategory.OST_Grids)
                    {
                        DimensionLevelsIsIncluded = true;
                    }

                }

            }


            var elementTypeWithDimensionType = new Dictionary<ElementId, DimensionCreationMode>();
            var categoryFilterList = new List<ElementFilter>();
            var catIdList = new List<int>();

            foreach (var categoryInfo in categoryInfoIdNames)
            {
                var categoryFilter = new ElementCategoryFilter(new ElementId(categoryInfo.CategoryId));
                categoryFilterList.Add(categoryFilter);
                catIdList.Add(categoryInfo.CategoryId);

                // Dictionary.Add throws on a repeated key, so each kept row must have a distinct
                // category id.
                elementTypeWithDimensionType.Add(new ElementId(categoryInfo.CategoryId), categoryInfo.DimensionMode);
            }

            dataSSItemp.InitializeCategoriesOnlyCenterLineList();

            LogicalOrFilter categoryFilters = null;

            // With no kept categories there is nothing to dimension, so the command ends here as
            // Succeeded.
            if (categoryFilterList.Count != 0)
            {
                categoryFilters = new LogicalOrFilter(categoryFilterList);
            }
            else
            {
                return Result.Succeeded;
            }

            try
            {
                // A cancelled pick ends the command normally.
                dataSSItemp.getPointAndLastElement(catIdList);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException ex)
            {
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException ex)
            {
                // After an invalid-operation failure, a new work plane is created and the call is
                // tried once more. A second failure of any kind returns Failed.
                dataSSItemp.CreateAndAssignNewWorkplane();

                try
                {
                    dataSSItemp.getPointAndLastElement(catIdList);
                }
                catch (Exception)
                {
                    return Result.Failed;
                }


            }
            catch (Exception ex)
            {
                // Any other exception from the first attempt returns Failed.
                return Result.Failed;
            }

            //  For Kiltona only in planviews
            dataSSItemp.SetCbKiltontiByViewType();

            // Runs the picking with the OR filter of kept categories and each category's mode.
            dataSSItemp.pickPointPickElement(categoryFilters, elementTypeWithDimensionType, DimensionLevelsIsIncluded);
            return Result.Succeeded;
           }
    }
}
