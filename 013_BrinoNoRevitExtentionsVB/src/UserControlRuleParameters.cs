/*
 * Shows a RuleParameterSet as an editable grid. Init turns the set into a DataTable, binds it to
 * dgData, hides the internal Name and RuleParameter columns, and applies column widths and
 * localized headers. InitData then swaps in check box or combo box cells by parameter type, hides
 * rows and attaches tooltips. FormRuleParameters_Shown hides fixed rows and passes the
 * ConnectionType and IntersectionCategory rows to the InsertElementsControler before it formats
 * the grid. RefreshParameterSet later passes the edited table back to ParameterSet.Refresh, so it
 * must run after Init.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameter_Manual;
using BrinoNo.ElementUtils;
using BrinoNo.GlobalConstants;
using Ac.Mui;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using View = System.Windows.Forms.View;

using Element = Autodesk.Revit.DB.Element;

using System.Xml.Serialization;
using System.Xml.Schema;
using System.Drawing;
using System.Text;
using System.Data;
using Autodesk.Revit.DB;
using RUI = Autodesk.Revit.UI;

namespace BrinoNo.Revit.Extentions.VB
{
    internal partial class UserControlRuleParameters : UserControl
    {
        /// <summary>
        /// _isLoaded is set to true only at the end of InitData, so it stays false until the grid
        /// has been fully prepared.
        /// </summary>
        public UserControlRuleParameters()
        {
            _isLoaded = false;

            // This call is required by the designer.
            InitializeComponent();
        }

        /// <summary>
        /// Stays null until Init assigns it, so RefreshParameterSet and InitData depend on Init
        /// having run first.
        /// </summary>
        public RuleParameterSet ParameterSet;

        /// <summary>
        /// The controller is stored first because FormRuleParameters_Shown, called at the end, uses
        /// it. A null formText keeps the localized title, and keyValueReadOnly locks value cells
        /// that have key-value lists.
        /// </summary>
        public void Init(RuleParameterSet oParameterSet, InsertElementsControler controler, string formText = null, bool columnHeadersVisible = true, bool keyValueReadOnly = false)
        {
            InsertElementsControler = controler;

            ParameterSet = oParameterSet;
            // The table must contain the Name, RuleParameter, Caption and Value columns, because
            // the column indexers below throw on a missing name.
            _data = ParameterSet.ToDataTable(null);
            // Clearing DataSource first drops the previous binding, so calling Init again rebinds
            // from scratch.
            dgData.DataSource = null;
            dgData.DataSource = _data;
            dgData.Columns["Name"].Visible = false;
            dgData.Columns["Name"].ReadOnly = true;
            dgData.Columns["RuleParameter"].Visible = false;
            dgData.Columns["RuleParameter"].ReadOnly = true;
            dgData.Columns["Caption"].ReadOnly = true;
            dgData.Columns["Value"].ReadOnly = false;
            dgData.ColumnHeadersVisible = columnHeadersVisible;
            // Widths are set while auto-sizing is off, and then Fill stretches the columns to the
            // control. Widths of 10 or less are ignored: CaptionWidth 8 keeps the default width,
            // while 120 sets 120.
            dgData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            if (oParameterSet.CaptionWidth > 10)
                dgData.Columns["Caption"].Width = oParameterSet.CaptionWidth;
            if (oParameterSet.ValueWidth > 10)
                dgData.Columns["Value"].Width = oParameterSet.ValueWidth;
            dgData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            // Runs after binding because it renames headers of columns that the binding creates;
            // it also sets Text, which formText may override next.
            SetMultilanguage();

            if (formText != null)
                Text = formText;

            // Stored before InitData, which reads it when building the key-value cells.
            _keyValueReadOnly = keyValueReadOnly;

            InitData();

            FormRuleParameters_Shown();

        }

        internal void RefreshParameterSet()
        {
            ParameterSet.Refresh(_data, null);
        }

        protected bool _isLoaded;
        private DataTable _data;
        private bool _keyValueReadOnly;

        private void SetMultilanguage()
        {
            try
            {
                Text = Localization.GetString("labelRuleParameters");

                dgData.Columns["Caption"].HeaderText = Localization.GetString("labelRuleParameter");
                dgData.Columns["Value"].HeaderText = Localization.GetString("labelValue");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex1 = ex;
                ProjectData.ClearProjectError();
            }
        }

        internal InsertElementsControler InsertElementsControler;

        /// <summary>
        /// Assumes grid row i belongs to RuleParameters[i], meaning one table row per parameter in
        /// the same order. More parameters than rows would fail on dgData.Rows[i].
        /// </summary>
        private void InitData()
        {
            // Editing starts on the first row's Value cell; hiding a parameter below clears this
            // again and does not restore it.
            if (dgData.Rows.Count > 0)
                dgData.CurrentCell = dgData.Rows[0].Cells["Value"];
            for (int i = 0, loopTo = ParameterSet.RuleParameters.Count - 1; i <= loopTo; i++)
            {
                // DataType is only read after SetDataType has set it for this parameter.
                ParameterSet.RuleParameters[i].SetDataType();

                if (ParameterSet.RuleParameters[i].DataType.Equals(typeof(bool)))
                {
                    // Bool parameters take precedence over key values: their text cell is replaced
                    // by a check box.
                    dgData.Rows[i].Cells["Value"] = new DataGridViewCheckBoxCell();
                }
                else if (ParameterSet.RuleParameters[i].KeyValues != null)
                {
                    // An empty KeyValues list leaves the default text cell in place.
                    if (ParameterSet.RuleParameters[i].KeyValues.Count > 0)
                    {
                        DataGridViewCellCollection cl1 = dgData.Rows[i].Cells;
                        DataGridViewCell value = cl1["Value"];
                        // The cell is passed by ref because SetDataSource may hand back a
                        // different cell, which is then put back into the row.
                        ParameterSet.RuleParameters[i].SetDataSource(ref value);
                        cl1["Value"] = value;

                        if (_keyValueReadOnly)
                        {
                            dgData.Rows[i].Cells["Value"].ReadOnly = true;
                        }

                        try
                        {
                            // A manually added parameter shows a drop-down button, while the
                            // others show no button, so the cell looks like plain text. Any error
                            // here is swallowed and the cell keeps its style.
                            if (dgData.Rows[i].Cells["Value"] is DataGridViewComboBoxCell)
                            {
                                var vCell = (DataGridViewComboBoxCell)dgData.Rows[i].Cells["Value"];
                                if (ParameterSet.RuleParameters[i].ManualyAdded)
                                    vCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                                else
                                {
                                    vCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                                }
                                
                            }
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            Exception ex1 = ex;
                            ProjectData.ClearProjectError();
                        }
                    }
                }

                if (ParameterSet.RuleParameters[i].Hidden)
                {
                    // Selection and the current cell are cleared first so that the row being
                    // hidden is not the grid's current row.
                    dgData.ClearSelection();
                    dgData.CurrentCell = null;
                    dgData.Rows[i].Visible = false;
                }

                // Tooltips

                if (!string.IsNullOrWhiteSpace(ParameterSet.RuleParameters[i].ToolTipDescription))
                {
                    {
                        // Only the visible Caption cell gets the tooltip, and only when
                        // IsSmartHangers is true; otherwise ToolTipDescription has no effect.
                        var cells = dgData.Rows[i].Cells;
                        foreach (DataGridViewCell dc in cells)
                        {
                            if (dc.OwningColumn.Visible && Operators.CompareString(dc.OwningColumn.Name, "Caption", false) == 0)
                            {
                                if (GlobalConstantsIE.IsSmartHangers == true)
                                {
                                    var toolTipWrapper = new Elsehemy.SuperToolTipInfoWrapper();
                                    var toolTipInfo = new Elsehemy.SuperToolTipInfo();
                                    toolTipInfo.BodyText = ParameterSet.RuleParameters[i].ToolTipDescription;
                                    toolTipInfo.BodyFont = dgData.Font;

                                    toolTipWrapper.SuperToolTipInfo = toolTipInfo;
                                    toolTipWrapper.UseSuperToolTip = true;

                                    // Six parameter names add a footer image. Other names, and a
                                    // null name that becomes "", get the body text only.
                                    switch (ParameterSet.RuleParameters[i].Name ?? "")
                                    {
                                        case "IntersectionCategory":
                                            {
                                                toolTipInfo.FooterImage = My.Resources.SmartHangers.IntersectionCategory;
                                                toolTipInfo.ShowFooter = true;
                                                break;
                                            }

                                        case "LayoutRule":
                                            {
                                                toolTipInfo.FooterImage = My.Resources.SmartHangers.Layout;
                                                toolTipInfo.ShowFooter = true;
                                                break;
                                            }

                                        case "Offset":
                                            {
                                                toolTipInfo.FooterImage = My.Resources.SmartHangers.SideOffset;
                                                toolTipInfo.ShowFooter = true;
                                                break;
                                            }

                                        case "SEExtension":
                                            {
                                                toolTipInfo.FooterImage = My.Resources.SmartHangers.SEExtension;
                                                toolTipInfo.ShowFooter = true;
                                                break;
                                            }

                                        case "SEExtensionOption":
                                            {
                                                toolTipInfo.FooterImage = My.Resources.SmartHangers.StartEnd;
                                                toolTipInfo.ShowFooter = true;
                                                break;
                                            }

                                        case "ConnectionType":
                                            {
                                                toolTipInfo.FooterImage = My.Resources.SmartHangers.ConnectionType;
                                                toolTipInfo.ShowFooter = true;
                                                break;
                                            }
                                    }

                                    // Attaches the tooltip to this cell through sToolTip, which
                                    // InitializeComponent bound to dgData with SetDG.
                                    sToolTip.SetSuperStuff(dc, toolTipWrapper);
                                }

                            }
                        }
                    }
                }
            }

            _isLoaded = true;
        }


        /// <summary>
        /// Empty here; being virtual and wired to CellValueChanged, it lets a subclass react to
        /// edits.
        /// </summary>
        protected virtual void dgData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Called directly at the end of Init rather than from a form event.
        /// </summary>
        private void FormRuleParameters_Shown()
        {
            try
            {
                dgData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

                // A value of -1 means the row was not found. If a name occurs more than once, the
                // last row's index wins.
                int needDistribution01 = -1;
                int needDistribution02 = -1;

                foreach (DataGridViewRow item in dgData.Rows)
                {
                    try
                    {

                        // reset manual state
                        var ruleParameter = (RuleParameter)item.Cells["RuleParameter"].Value;

                        // Manually added parameters are made editable again, which overrides the
                        // keyValueReadOnly lock set in InitData.
                        if (ruleParameter.ManualyAdded)
                            item.Cells["Value"].ReadOnly = false;

                        switch (ruleParameter.Name ?? "")
                        {
                            // These four rows are hidden whatever their Hidden flag says.
                            case "DistributionBy":
                            case "DistributionOn":
                            case "LayoutDirection":
                            case "Group":
                                {
                                    item.Visible = false;

                                    break;
                                }

                            case "ConnectionType":
                                {
                                    needDistribution01 = item.Index;
                                    break;
                                }

                            case "IntersectionCategory":
                                {
                                    needDistribution02 = item.Index;
                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A row whose RuleParameter cell is null or of another type fails the cast
                        // and is skipped, and the remaining rows are still processed.
                        ProjectData.SetProjectError(ex);
                        Exception ex1 = ex;
                        ProjectData.ClearProjectError();
                    }
                }


                // Raises a value change at column 0 of the ConnectionType row so the controller
                // applies its dependent logic as if the user had edited it; ConnectionType is
                // handled before IntersectionCategory.
                if (!(needDistribution01 < 0))
                {
                    var value = new DataGridViewCellEventArgs(0, needDistribution01);

                    InsertElementsControler.ParameterCellValueChanged(dgData, value);
                }

                if (!(needDistribution02 < 0))
                {
                    var value2 = new DataGridViewCellEventArgs(0, needDistribution02);

                    InsertElementsControler.ParameterCellValueChanged(dgData, value2);
                }


                // Formatting comes last, after the dependent changes above have altered the rows.
                InsertElementsControler.SetParametersFormating(dgData);

            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex1 = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// With a DataError handler attached, even an empty one, the grid no longer shows its
        /// default error dialog for bad values.
        /// </summary>
        private void dgData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Left empty, so mouse moves over the grid need no handling here.
        /// </summary>
        private void dgData_MouseMove(object sender, MouseEventArgs e)
        {
        }
    }
}
