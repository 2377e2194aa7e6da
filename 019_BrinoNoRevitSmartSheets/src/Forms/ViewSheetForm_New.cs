/*
 * Lets the user map each configured view to a template viewport and a sheet, then places the
 * views. The constructor fills the sheet combo with sheet names and binds the viewport combo to a
 * table from the configuration, giving every row the first entry of each. On OK, each row becomes
 * its own clone of the configuration with one sheet, one viewport and one view. If any sheet and
 * template pair repeats, a warning is shown and nothing is placed.
 */
using Autodesk.Revit.DB;
using Ac.Mui;
using Ac.Gui.Forms.Utils;
using BrinoNo.Revit.Extentions.Common.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrinoNo.Revit.SmartSheets.Classes;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.ElementExtentions;


namespace BrinoNo.Revit.SmartSheets.Forms
{
    internal partial class ViewSheetForm_New : Form
    {
        ViewManager m_viewService = new ViewManager();
        /// <summary>
        /// Keyed by sheet name; the sheet combo cells hold these keys, so OK maps a cell back to
        /// its SheetInfo by key.
        /// </summary>
        SortedDictionary<string, SheetInfo> m_sheets;
        private SheetGeneratorInfo _config;
        private SortedDictionary<string, ViewInfo> _views;
        /// <summary>
        /// Each DisplayName in config.Views must be a key of views, because OK looks up the view by
        /// the row's text.
        /// </summary>
        public ViewSheetForm_New(SheetGeneratorInfo config, SortedDictionary<string, ViewInfo> views, SortedDictionary<string, ViewInfo> viewsAll)
        {
            _config = config;
            _views = views;
            _viewsAll = viewsAll;
            InitializeComponent();

            TextRendering.Set(this);
            Localization.SetControlsText(this);

            mapGrid.AutoGenerateColumns = false;
            mapGrid.Columns[GlobalConstantsSS.ColumnName_SheetColumn].HeaderText = Localization.GetString("lbSheet");
            mapGrid.Columns[GlobalConstantsSS.ColumnName_ViewColumn].HeaderText = Localization.GetString("lbView");
            mapGrid.Columns[GlobalConstantsSS.ColumnName_ViewportColumn].HeaderText = Localization.GetString("lbTemplateViewport");

            m_sheets = SheetManager.GetSheets();
            foreach (var item in m_sheets)
            {
                SheetColumn.Items.Add(item.Key);
            }
            // Cells store the Value column, while the Display column is what the user sees.
            DataView dv_viewport = config.GetTemplateViewportsDatasource(viewsAll);
            ViewportColumn.DataSource = dv_viewport;
            ViewportColumn.ValueMember = GlobalConstantsSS.ColumnName_Value; ;
            ViewportColumn.DisplayMember = GlobalConstantsSS.ColumnName_Display; ;

            foreach (var item in _config.Views)
            {
                mapGrid.Rows.Add(new object[] { item.DisplayName });
            }

            // Indexing [0] throws here, outside the row try, when there are no sheets or no
            // viewport rows.
            object dsd = SheetColumn.Items[0];
            object dsdsd = dv_viewport[0][GlobalConstantsSS.ColumnName_Value];

            // A failed assignment leaves that row's cells unset and the loop goes on.
            foreach (DataGridViewRow row in mapGrid.Rows)
            {
                try
                {
                    row.Cells[GlobalConstantsSS.ColumnName_SheetColumn].Value = dsd;
                    row.Cells[GlobalConstantsSS.ColumnName_ViewportColumn].Value = dsdsd;
                }
                catch { }
            }

            cropCheck.Checked = config.Crop;
            // Setting one radio button checked unchecks the other, since both sit in the same
            // group box.
            rbCenterToCenter.Checked = config.CenterToCenter;
            rbOriginToOrigin.Checked = config.OriginToOrigin;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        private void okButton_Click(object sender, EventArgs e)
        {
            string err = null;
            List<SheetGeneratorInfo> cgiList = new List<SheetGeneratorInfo>();
            foreach (DataGridViewRow row in mapGrid.Rows)
            {
                // Column 1 is the viewport and column 2 the sheet; only both empty stops with
                // msg23, and cgiList becomes null.
                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                {
                    err = Localization.GetString("msg23");
                    cgiList = null;break;
                }

                ViewInfo viewPlace = null;
                SheetInfo sheetPlace = null;
                SheetGeneratorInfo cgi;
                Element viewportPlace;

                // If no sheet name matches, sheetPlace stays null and goes into the clone as-is.
                foreach (var item in m_sheets)
                {
                    if (item.Key == row.Cells[2].Value.ToString())
                    {
                        sheetPlace = item.Value;
                        break;
                    }
                }

                cgi = _config.CloneProperties();
                cgi.Sheets = new List<SheetInfo>();
                cgi.Sheets.Add(sheetPlace);

                cgi.TemplateViewports = new List<Element>();
                // Searches the viewport column's own table for the row whose Value equals the cell
                // text and takes its Element column.
                viewportPlace = (((row.DataGridView.Columns[1] as DataGridViewComboBoxColumn).DataSource as DataView).Table.GetValueObject(GlobalConstantsSS.ColumnName_Value, row.Cells[1].Value.ToString(), GlobalConstantsSS.ColumnName_Element) as Element);
                cgi.TemplateViewports.Add(viewportPlace);

                cgi.Views = new List<ViewInfo>();
                cgi.Views.Add(_views[row.Cells[0].Value.ToString()]);
                cgi.ViewMap = SheetManager.GetViewsMap(cgi.Sheets, cgi.Views);

                cgiList.Add(cgi);

            }
            if (cgiList != null)
            {
                foreach (var sgi in cgiList)
                {
                    // Counts the entries sharing this entry's sheet UniqueId and template
                    // UniqueId; the entry always counts itself. Rows A and B both on sheet S with
                    // template T give a count of 2, so msg22 is raised.
                    var lll = cgiList.Select(item => new { item = item, sheet = item.Sheets[0].Sheet.UniqueId })
                        .Select(c => new { cb = c, template = c.item.TemplateViewports[0].UniqueId })
                        .Where(c => c.cb.sheet == sgi.Sheets[0].Sheet.UniqueId && c.template == sgi.TemplateViewports[0].UniqueId)
                        .Select(c => new { sheet = c.cb.sheet, template = c.template });
                    if (lll.Count() > 1)
                    {
                        err = Localization.GetString("msg22");
                        break;
                    }
                }
            }


            // On a warning the form stays open, so the user can change the grid and press OK
            // again.
            if (!string.IsNullOrEmpty(err))
            {
                MessageBoxUtilities.ShowText(err, MessageBoxIcon.Warning);
            }
            else
            {
                // Views are placed one row at a time, in grid order, before the dialog closes with
                // OK.
                foreach (var cgi in cgiList)
                {
                    SheetGeneratorInfo placeInfo = cgi;
                    SheetManager.PlaceViews(ref placeInfo, _viewsAll, false,true);
                }
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private SortedDictionary<string, ViewInfo> _viewsAll;

        /// <summary>
        /// Handling DataError, even with an empty body, keeps the grid from showing its own error
        /// dialog for combo values not in the list.
        /// </summary>
        private void mapGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        private void ViewSheetForm_New_Load(object sender, EventArgs e)
        {
            this.SetFormLocationByMouse();
        }
    }
}
