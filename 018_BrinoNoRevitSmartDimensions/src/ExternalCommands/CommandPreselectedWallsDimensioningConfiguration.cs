/*
 * Opens the wall dimensioning configuration dialog with a grid. Its rows name the elements to
 * dimension and its five boolean columns stand for dimension chains. The table, headers, widths
 * and combo-box flags are built here and passed together to WallDimensioningConfigurationForm,
 * which is shown modally. If the dialog closes with the exit code autoSelect, the form's
 * dataSSIAuto is passed to AutoSelecterDebug.test; otherwise the command just ends.
 */
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Data;
using Ac.Mui;
using System.Windows.Forms;

using BrinoNo.Revit.SmartDimensions.Common;
using BrinoNo.Revit.SmartDimensions.Forms;
using static Ac.Mui.Localization;

namespace BrinoNo.Revit.SmartDimensions.ExternalCommands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CommandPreselectedWallsDimensioningConfiguration
    {
        public static Result PreselectedWallsDimensioningConfiguration(Autodesk.Revit.UI.UIApplication uiApp, ref string message, ElementSet elements)
        {
            // Only the first cell is flagged, which matches the single text column that holds the
            // element name.
            bool[] isCellComboBoxForDimensionCategory = new bool[]
            {
                 true
            };
            // The six widths, six headers and six table columns line up by index: one element
            // column of width 150, then five chain columns of 65 each.
            int[] cellWidths = new int[] { 150, 65, 65, 65, 65, 65 };
            string[] columnHeaders = {
                    GetString("columnHeaderDimensioningElement"),
                    GetString("columnHeaderChain") + " 1",
                    GetString("columnHeaderChain") + " 2",
                    GetString("columnHeaderChain") + " 3",
                    GetString("columnHeaderChain") + " 4",
                    GetString("columnHeaderChain") + " 5"
            };
            // The first column is shown as a combo box and the five chain columns as plain cells.
            bool[] isCellComboBoxForDimensions = new bool[]
            {
                 true,
                 false,
                 false,
                 false,
                 false,
                 false
            };

            DimensionCategorysList filterComboBox = new DimensionCategorysList();
            DataTable table = new DataTable();
            // The first column holds the element name as text; the five bool columns that follow
            // are the chain check boxes.
            table.Columns.Add("Dimensioning Element", typeof(string));
            table.Columns.Add("1dt", typeof(bool));
            table.Columns.Add("2dt", typeof(bool));
            table.Columns.Add("3dt", typeof(bool));
            table.Columns.Add("4dt", typeof(bool));
            table.Columns.Add("5dt", typeof(bool));

            // Every row starts with all chains unticked; the first row has an empty name and comes
            // before the five named rows.
            table.Rows.Add("", false, false, false, false, false);
            table.Rows.Add(GetString("rowValueWalls"), false, false, false, false, false);
            table.Rows.Add(GetString("rowValueWallEnds"), false, false, false, false, false);
            table.Rows.Add(GetString("rowValueIntersectingWalls"), false, false, false, false, false);
            table.Rows.Add(GetString("rowValueOpenings"), false, false, false, false, false);
            table.Rows.Add(GetString("rowValueGrids"), false, false, false, false, false);

            WallDimensioningConfigurationForm myOwnForm = new WallDimensioningConfigurationForm(
                                                                                                table.DefaultView,
                                                                                                GetString("commandWallsDimensioningConfiguration"),
                                                                                                DataGridViewSelectionMode.ColumnHeaderSelect,
                                                                                                isCellComboBoxForDimensionCategory,
                                                                                                cellWidths,
                                                                                                columnHeaders,
                                                                                                isCellComboBoxForDimensions);
            // uiApp is assigned before ShowDialog, so the form has the application for as long as
            // it is open.
            myOwnForm.uiApp = uiApp;
            myOwnForm.ShowDialog();

            // Any other exit code, including a plain close, skips auto-selection; the command
            // returns Succeeded either way.
            if (myOwnForm.ExitCode == "autoSelect")
            {
                var autoSelecter = new AutoSelecterDebug();
                autoSelecter.test(uiApp, myOwnForm.dataSSIAuto);
            }

            return Result.Succeeded;
        }
    }
}
