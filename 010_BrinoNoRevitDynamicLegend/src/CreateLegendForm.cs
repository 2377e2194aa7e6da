/*
 * Runs the modal dialog where the user builds or edits a dynamic legend, with the element browser
 * grid on the left and the legend control on the right. The form is built with the (uiApp, legend)
 * constructor, which chains to the parameterless one, then shown through one of the ShowDialog
 * overloads. When the pick-columns, pick-rows or adjust-view buttons close the form, ExitCode
 * records which one was used. RefreshForm is the shared step that keeps button captions, tags and
 * enabled states in line with whether the legend already has column or row elements.
 * RefreshColumnsElements rebuilds the column elements in the Revit document inside a
 * sub-transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Xml.Serialization;
using Autodesk.Revit.ApplicationServices;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.Revit.Extentions.Common.Controls.DataSerializations;
using BrinoNo.Revit.DynamicLegend.Interfaces;
using BrinoNo.Revit.Extentions.Common.Interfaces;
using Ac.Mui;
using BrinoNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB.Plumbing;
using Form = System.Windows.Forms.Form;
using ElementFilter = BrinoNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;

namespace BrinoNo.Revit.DynamicLegend
{
    partial class CreateLegendForm: Form, ILegendCaller, IBidBrowserForm, IF1Help
    {
        /// <summary>
        /// Tells whoever showed the form why it closed when DialogResult alone is not enough;
        /// PickColumns, PickRows and RefreshData have explicitly fixed numeric values.
        /// </summary>
        internal enum ExitCodeEnum
        {
            Undefined,
            AdjustView,
            PickColumns = 10,
            PickRows = 15,
            RefreshData = 20,
        }

        /// <summary>
        /// Stays Undefined unless the adjust-view, pick-columns or pick-rows handler sets it; OK
        /// and Cancel leave it untouched.
        /// </summary>
        public ExitCodeEnum ExitCode;
        public Legend Legend;

        private UIApplication _uiApp;
        private Document _dbDocument;

        /// <summary>
        /// Set to true only by the data-loading ShowDialog overload, just before the form is shown.
        /// </summary>
        public bool IsLoaded = false;

        /// <summary>
        /// Reset to false by every RefreshForm and set to true by the first tree selection that
        /// follows; it is passed on to the row filter.
        /// </summary>
        public bool ClearSelect = false;

        public LegendControl legendControl;
        public ElementBrowserDL elementBrowser;

        public CreateLegendForm()
        {
            InitializeComponent();

            // Skipped in the designer, which cannot evaluate the installed package or load saved
            // settings.
            if (!this.DesignMode )
            {
                this.Width = 864;
                // Russian and German captions are longer, so the width grows from 864 to 980.
                if (CurrentComponent.InstalledComponent.Package.Language == "ru" ||
                    CurrentComponent.InstalledComponent.Package.Language == "de")
                {
                    this.Width = 980;
                }
                // Any failure while hiding the draw-table button is swallowed, so construction
                // carries on.
                try
                {
                    elementBrowser.bidBrowser.buttonDrawTable.Visible = false;
                }
                catch
                {

                }
                this.HelpRequested += new HelpEventHandler(OpenHelp);
                Localization.SetControlsText(this);
                Localization.SetControlsText(elementBrowser.bidBrowser);

                // Saved size and position are applied here and applied again by the Load handler.
                Extentions.Common.FormSettings.FormSettingsManager.LoadFormData(this);
            }
        }
        private void CheckBoxUsePages_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshForm();
        }
        /// <summary>
        /// The parameterless constructor runs first and builds the controls. legendControl.Init
        /// must come before RefreshForm, because RefreshForm reads and sets legendControl buttons.
        /// </summary>
        public CreateLegendForm(UIApplication uiApp, Legend legend)
            : this()
        {
            this.Legend = legend;
            _uiApp = uiApp;
            _dbDocument = _uiApp.ActiveUIDocument.Document;
            elementBrowser.Init(ElementInfoControlerDl.ParametersFileName);

            // A legend with no stored parameter list takes a copy of the browser's current
            // selection.
            if (this.Legend.DynamicLegend.SelectedParameters == null)
            {
                var parameters = this.elementBrowser.GetSelectedParametersInfoList();
                this.Legend.DynamicLegend.SelectedParameters = new List<ParameterInfo>();
                foreach (var parameter in parameters)
                {
                    this.Legend.DynamicLegend.SelectedParameters.Add(parameter);
                }
            }


            legendControl.Init(this);

            this.RefreshForm();
        }
        /// <summary>
        /// Rows can only be picked once columns exist: the rows button starts disabled and is
        /// enabled only when the columns block holds UIDs. A button whose Tag is Destroy removes
        /// its block instead of picking one.
        /// </summary>
        public void RefreshForm()
        {
            this.legendControl.buttonPickRows.Enabled = false;

            if (this.Legend.DynamicLegend.ColumnsBlock.UIDs.Count > 0)
            {
                this.legendControl.buttonPickColumns.Tag = GlobalConstantsDL.Destroy;
                this.legendControl.buttonPickColumns.Text = Localization.GetString("LegendControl_DestroyColumns");
                this.legendControl.buttonPickRows.Enabled = true;
            }
            else
            {
                this.legendControl.buttonPickColumns.Tag = null;
                this.legendControl.buttonPickColumns.Text = Localization.GetString("LegendControl_buttonPickColumns");
            }

            // While row elements exist, the options panel and the grouping buttons are locked,
            // because changing grouping would change the rows that were already placed.
            if (this.Legend.DynamicLegend.RowsBlock.UIDs.Count > 0)
            {
                this.legendControl.buttonPickRows.Tag = GlobalConstantsDL.Destroy;
                this.legendControl.buttonPickRows.Text = Localization.GetString("LegendControl_DestroyRows");
                this.legendControl.tableLayoutPanelOptions.Enabled = false;

                // disable potentially destructibvely changing form ui elements
                this.elementBrowser.bidBrowser.GenericButton1.Enabled = false; 
                this.elementBrowser.bidBrowser.buttonConfigureGrouping.Enabled = false;
                this.elementBrowser.ButtonConfigureGroupingEnabled = false;
                this.elementBrowser.bidBrowser.btGeneric.Enabled = false;
            }
            else
            {
                this.legendControl.buttonPickRows.Tag = null;
                this.legendControl.buttonPickRows.Text = Localization.GetString("LegendControl_buttonPickRows");
                this.legendControl.tableLayoutPanelOptions.Enabled = true;

                this.elementBrowser.bidBrowser.GenericButton1.Enabled = true;
                this.elementBrowser.bidBrowser.buttonConfigureGrouping.Enabled = true;
                this.elementBrowser.ButtonConfigureGroupingEnabled = true;
                this.elementBrowser.bidBrowser.btGeneric.Enabled = true;
            }

            this.SetNumberOfRows();


            // Runs after the rows branch, so partial extraction keeps GenericButton1 disabled even
            // when that branch enabled it.
            if (this.Legend.DataExtraction == Legend.DataExtractionType.Partial)
            {
                this.elementBrowser.bidBrowser.GenericButton1.Enabled = false;
            }

            this.ClearSelect = false;
            // Arms a handler that unsubscribes itself, so only the first tree selection after a
            // refresh sets ClearSelect.
            this.elementBrowser.bidBrowser.TreeAfterSelect += this.bidBrowser_TreeAfterSelect;
        }

        private void bidBrowser_TreeAfterSelect(object sender, System.EventArgs args)
        {
            this.elementBrowser.bidBrowser.TreeAfterSelect -= this.bidBrowser_TreeAfterSelect;
            this.ClearSelect = true;
        }

        /// <summary>
        /// Hides the base ShowDialog; it can re-sync the buttons before showing the dialog again.
        /// </summary>
        public new DialogResult ShowDialog(bool refreshForm)
        {
            if (refreshForm)
            {
                RefreshForm();
            }
            return base.ShowDialog();
        }

        /// <summary>
        /// Needs _uiApp, so it must follow the (uiApp, legend) constructor. If the browser fails to
        /// initialise, the form is never shown and Cancel is returned.
        /// </summary>
        public new DialogResult ShowDialog(List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            if (!this.elementBrowser.Init(this._uiApp, allDocuments, elements, selectedElements, this))
            {
                return DialogResult.Cancel;
            }

            try
            {
                legendControl.textBoxRowsPerPage.Text = Legend.DynamicLegend.RowsPerPage.ToString();
                legendControl.SetPageCount();
            }

            catch
            {
                legendControl.textBoxRowsPerPage.Text = "0";
            }

            Localization.SetControlsText(this);

            this.IsLoaded = true;

            return base.ShowDialog();
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Returns Cancel, so callers must read ExitCode to tell adjust-view apart from a real
        /// cancel.
        /// </summary>
        private void buttonAdjustView_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            ExitCode = CreateLegendForm.ExitCodeEnum.AdjustView;
            this.Close();
        }

        internal DataGridView GetDataGridView()
        {
            return this.elementBrowser.bidBrowser.dataGridView;
        }

        /// <summary>
        /// Allows at most 200 columns; a null result is refused in the same way. Close without
        /// setting DialogResult makes ShowDialog return Cancel, so ExitCode carries the request.
        /// </summary>
        internal void ButtonPickColumns_Click()
        {
            List<DataGridViewColumn> columns = this.Legend.GetColumns(this.elementBrowser.bidBrowser.dataGridView);
            if (columns != null && columns.Count <= 200)
            {
                this.Legend.DynamicLegend.SelectedParameters = elementBrowser.LoadSelectedParameters();
                ExitCode = CreateLegendForm.ExitCodeEnum.PickColumns;
                this.Close();
            }
            else
            {
                MessageBox.Show(
                   Localization.GetString("messageNoMoreThan200Parameters"), this.Text,
                  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Example: with 250 grid rows, a rows-per-page value of 0 (no paging) or 300 is refused,
        /// while 50 passes. A grid with 199 rows passes whatever the paging setting.
        /// </summary>
        internal void ButtonPickRows_Click()
        {
            if (this.legendControl != null)
            {
                int c = this.Legend.DynamicLegend.RowsPerPage;
                int r = this.elementBrowser.bidBrowser.dataGridView.RowCount;
                if (r > 199 && (c == 0 || c > 199))
                {
                    MessageBox.Show(
       Localization.GetString("messageNoMoreThan200RowsPerPage"), this.Text,
      MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            ExitCode = CreateLegendForm.ExitCodeEnum.PickRows;
            this.Close();
        }

        /// <summary>
        /// Copies the grid's row count to the label, then recalculates the page count from it.
        /// </summary>
        public void SetNumberOfRows()
        {
            legendControl.labelNumberOfRowsValue.Text = this.elementBrowser.bidBrowser.dataGridView.RowCount.ToString();
            this.legendControl.SetPageCount();
        }

        /// <summary>
        /// A null argument keeps the stored parameter list. With no selected columns UID there are
        /// no column elements to rebuild, so only the UI is refreshed.
        /// </summary>
        public void RefreshColumnsElements(List<ParameterInfo> _selectedParametersInfoList)
        {
            if (_selectedParametersInfoList != null)
            {
                this.Legend.DynamicLegend.SelectedParameters = _selectedParametersInfoList;
            }

            if (this.Legend.DynamicLegend.Columns.SelectedUID is null)
            {
                RefreshForm();
                return;
            }

            SubTransaction t3 = new SubTransaction(_dbDocument);

            // Old column elements are deleted before new ones are generated from the grid, and the
            // group fields are re-read from the saved filter. The sub-transaction is committed
            // before the document is regenerated. If it does not start, nothing in the document
            // changes.
            if (t3.Start() == TransactionStatus.Started)
            {

                this.Legend.DynamicLegend.ColumnsBlock.DeleteElements(_dbDocument, Legend.DynamicLegend.StartBlock, Legend.DynamicLegend.Columns, false);

                this.Legend.SetLegendBlockSelectedElements();

                this.Legend.RegenerateCollumns(this.GetDataGridView());

                ElementInfoControlerDl Data = new ElementInfoControlerDl();
                ElementFilter filter;
                ElementFilterSelected filterSelected;

                ((BidBrowserControler)Data).GetFilter(out filter, out filterSelected);
                List<string> g = filter.DeserializeSelected().Fields;
                Legend.DynamicLegend.GroupFields = g;

                this.RefreshForm();

                t3.Commit();
                _dbDocument.Regenerate();
            }
            else
            {
                RefreshForm();
            }
        }

        /// <summary>
        /// Passes ClearSelect along, so the helper knows whether a tree selection happened since
        /// the last refresh.
        /// </summary>
        public void SetRowFilter(TreeNode node)
        {
            BrinoNo.Revit.Extentions.Utilities.Utilities.SetRowFilter(this.elementBrowser, node, this.ClearSelect);
        }

        /// <summary>
        /// Walks from a node up to the root and collects each tag, deepest first; the root itself
        /// adds nothing. Example: for root &gt; A &gt; B, calling it on B yields [B.Tag, A.Tag].
        /// </summary>
        private void SetRowFilter(TreeNode node, ref List<BidBrowserTreeViewTag> fields)
        {
            if (node.Parent == null)
            {
                return;
            }

            fields.Add(node.Tag as BidBrowserTreeViewTag);

            this.SetRowFilter(node.Parent, ref fields);
        }

        /// <summary>
        /// Forwards the Shown event to any FormAfterShown subscribers.
        /// </summary>
        private void FormCreateLegend_Shown(object sender, EventArgs e)
        {
            if (this.FormAfterShown != null)
            {
                this.FormAfterShown(sender, e);
            }
        }

        private void FormCreateLegend_FormClosed(object sender, FormClosedEventArgs e)
        {
            Extentions.Common.FormSettings.FormSettingsManager.SaveFormData(this);
        }

        private void FormCreateLegend_Load(object sender, EventArgs e)
        {
            Extentions.Common.FormSettings.FormSettingsManager.LoadFormData(this);
        }

        public event EventHandler FormAfterShown;

        /// <summary>
        /// Wired to HelpRequested in the constructor; it opens the same help whatever control asked
        /// for it.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.ShowHelp();
        }
    }
}
