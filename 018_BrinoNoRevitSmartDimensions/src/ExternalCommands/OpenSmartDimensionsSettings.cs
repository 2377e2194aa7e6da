/*
 * Shows the category settings form for dimensioning. It builds the category table, adds four
 * localized option columns, and clears every option before showing the form modally. Only an exit
 * code of "autoSelect" leads on to dimensioning, which passes the form's collected data to
 * AutoSelecterDebug. Every other exit returns Succeeded with nothing created.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using BrinoNo.Revit.SmartDimensions.Common;
using BrinoNo.Revit.SmartDimensions.Forms;

namespace BrinoNo.Revit.SmartDimensions.ExternalCommands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class OpenSmartDimensionsSettings
    {

        /// <summary>
        /// Launches fresh form that collects dimensions data and completes dimensioning by clicking on the elements.
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public static Result OpenSmartDimensionsSettingsForm(UIApplication uiApp, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            bool[] isAUTO = { false };
            // One width per header, six in all. A width of 0 applies to the id column.
            int[] widthCollum = {0, 200,105,90,90,90 };
            string[] headerForColumnsDescription = {"Category Id", Ac.Mui.Localization.GetString("columnHeaderCategoryName"), Ac.Mui.Localization.GetString("columnHeaderAutoDimension"), Ac.Mui.Localization.GetString("columnHeaderBetweenElements"), Ac.Mui.Localization.GetString("columnHeaderOnOuterFaces"), Ac.Mui.Localization.GetString("columnHeaderCenterLine") };
            bool[] columnsVisibility = { true, true ,false, true, true, true};

            var CatetegoryList = new DimensionCategorysList();

            var tempDimensionInfos = CatetegoryList.getDimensionCategorysList();
            var originalDataTable = CatetegoryList.getDimensionsDataTable(tempDimensionInfos, uiApp);
            originalDataTable.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderAutoDimension"), typeof(Boolean));
            originalDataTable.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderBetweenElements"), typeof(Boolean));
            originalDataTable.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderOnOuterFaces"), typeof(Boolean));
            originalDataTable.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderCenterLine"), typeof(Boolean));

            // The headers place id and name ahead of the four option columns, so cells 2 to 5 are
            // the options in the order added. All of them start unchecked.
            foreach (var rowItem in originalDataTable.Rows)
            {
                var tempDataRow = (DataRow)rowItem;
                tempDataRow[2] = false;
                tempDataRow[3] = false;
                tempDataRow[4] = false;
                tempDataRow[5] = false;
            }

            // AUTO
            var dataSSIAuto = new FormCategoryShowDataForm(
                originalDataTable.DefaultView,
                 Ac.Mui.Localization.GetString("FormCategoryShowDataForm"),
                DataGridViewSelectionMode.RowHeaderSelect,
                 isAUTO,
                widthCollum,
                headerForColumnsDescription
            );
            dataSSIAuto.setCommandData(uiApp);
            dataSSIAuto.InitializeCategoriesOnlyCenterLineList();

            // ShowDialog blocks until the form closes. ExitCode is read only after that.
            dataSSIAuto.ShowDialog();

           

            // The comparison is exact and case-sensitive. Closing the form any other way ends the
            // command as Succeeded without dimensioning.
            if (dataSSIAuto.ExitCode == "autoSelect")
            {
                var autoSelecter = new AutoSelecterDebug();
                return autoSelecter.ElementDimensioning(uiApp, dataSSIAuto.dataSSIAuto);
            }
            return Result.Succeeded;

          }
    }
}
