using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Global;
using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.Revit.Extentions.Common.Forms;
using Ac.Mui;

namespace BrinoNo.Revit.SmartSheets.Forms
{
    /// <summary>
    /// The browser of the project's sheets with the sheet tools beside the grid. A tool that ends
    /// with ExitCode ReloadForm reopens the browser over the sheets as they are now. A value
    /// typed into the grid is written to that parameter of the sheet.
    /// </summary>
    public class FormManageSheeets : Form
    {
        public ElementBrowserSS elementBrowser;
        public FormExitCodes ExitCode = FormExitCodes.None;
        private readonly UIApplication _uiApp;

        public FormManageSheeets(UIApplication uiApp, List<ElementInfoCS> allElements)
        {
            _uiApp = uiApp;
            Text = Localization.GetString("FormManageSheeets");
            Size = new Size(900, 560);
            StartPosition = FormStartPosition.CenterScreen;
            DialogButtons.Add(this);
        }

        public DialogResult ShowDialog(List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            DialogResult result;
            do
            {
                if (ExitCode == FormExitCodes.ReloadForm)
                {
                    elements = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategory(BuiltInCategory.OST_Sheets)
                        .WhereElementIsNotElementType().Select(e => new ElementInfoCS(e, true)).ToList();
                    selectedElements = new HashSet<ElementInfoCS>();
                }
                ExitCode = FormExitCodes.None;
                if (elementBrowser != null)
                {
                    Controls.Remove(elementBrowser);
                    elementBrowser.Dispose();
                }
                elementBrowser = new ElementBrowserSS { Dock = DockStyle.Fill };
                Controls.Add(elementBrowser);
                elementBrowser.BringToFront();
                if (!ShowElements(elementBrowser, _uiApp, allDocuments, elements, selectedElements))
                    return DialogResult.Cancel;
                elementBrowser.AddSideColumn();
                elementBrowser.AddGridMenuItems();
                result = base.ShowDialog();
            }
            while (ExitCode == FormExitCodes.ReloadForm);
            return result;
        }

        public DialogResult ShowDialog(bool refreshDataNeeded) => base.ShowDialog();

        /// <summary>
        /// Fills the browser with the sheets, every column shown when none was chosen; cells are
        /// picked one by one and a value typed into a parameter column is written to the sheet.
        /// </summary>
        internal static bool ShowElements(ElementBrowser browser, UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            browser.Init(GlobalConstantsSS.File_ParametersSheets);
            if (!browser.InitNew(uiApp, allDocuments, elements, selectedElements))
                return false;
            browser.ShowAllColumnsIfNoneSelected();
            DataGridView grid = browser.bidBrowser.dataGridView;
            grid.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            grid.CellValueChanged += (s, e) =>
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0)
                    return;
                DataRow row = (grid.Rows[e.RowIndex].DataBoundItem as DataRowView)?.Row;
                Element element = (row?[ElementsToDataTable.ElementColumnName] as ElementInfoCS)?.Element;
                Parameter parameter = element?.LookupParameter(grid.Columns[e.ColumnIndex].DataPropertyName);
                if (parameter != null)
                    ParameterUtilsAc.SetParameterValue(parameter, grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
            };
            return true;
        }
    }
}
