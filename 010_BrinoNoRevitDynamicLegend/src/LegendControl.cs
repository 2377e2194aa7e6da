/*
 * A WinForms user control that edits a dynamic legend in a Revit document: its categories, element
 * type, legend component view, rows per page, and the row-number and grand-total options. Init
 * must be called with the owning CreateLegendForm before any event handler runs, because the
 * handlers dereference _form and _legend. The selection, text and checkbox handlers act only while
 * _form.IsLoaded is true, so the control can fill its combos without writing back to the model.
 * Category, type and view changes all go through SetSelectedLegendElements, which updates the
 * start block inside a SubTransaction, while the buttons and options hand control back to the form
 * to refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Revit.DB;

using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.DynamicLegend.Serialization;
using BrinoNo.Revit.Extentions;

using Mui = Ac.Mui.Localization;
using Panel = System.Windows.Forms.Panel;

namespace BrinoNo.Revit.DynamicLegend
{
    internal class LegendControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Owning form; null until Init runs, so any handler firing before Init throws.
        /// </summary>
        private CreateLegendForm _form;
        /// <summary>
        /// Legend model taken from the form in Init and shared with it, so changes here are seen by
        /// the form's refresh methods.
        /// </summary>
        internal Legend _legend;
        #endregion

        #region Form Controls

        /// <summary>
        /// Its Tag selects what a click does: null means pick columns, GlobalConstantsDL.Destroy
        /// means delete them, and any other value makes the click do nothing.
        /// </summary>
        public Button buttonPickColumns;
        public TextBox textBoxRowsPerPage;
        public Button buttonPickRows;
        public Panel panelLegendBlock;
        public ComboBox comboBoxCategories;
        public Button buttonSelectCategory;
        protected ComboBox comboBoxElementTypes;
        private Label labelCategory;
        private Label labelElementTypes;
        protected ComboBox comboBoxLegenComponentViews;
        private Label labelLegenComponentViews;
        private Label labelRowsPerPage;
        public Panel panelCategoryData;
        public CheckBox checkBoxAddRowNumber;
        private Label labelNumberOfRows;
        public Label labelNumberOfRowsValue;
        private GroupBox groupBoxLegendBlockData;
        public Label labelNumberOfPagesValue;
        private Label labelNumberOfPages;
        private GroupBox groupBoxLegendPageData;
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        public TableLayoutPanel tableLayoutPanelOptions;
        public CheckBox checkBoxAddGrandTotals;

        #endregion

        #region Constructor

        public LegendControl()
        {
            InitializeComponent();

            // Control texts are localized only at run time, so the designer keeps the literal
            // texts.
            if (!DesignMode)
            {
                Mui.SetControlsText(this);
            }
        }

        #endregion

        #region Events handling

        private void buttonPickColumns_Click(object sender, EventArgs e)
        {
            // 2 different purposes on same button: 1) To execute selection of cell columns 2) To undo element type change for last column

            if (buttonPickColumns.Tag == null)
            {
                // The form runs the column selection itself; this control only forwards the click.
                _form.ButtonPickColumns_Click();
            }
            else if (buttonPickColumns.Tag.ToString() == GlobalConstantsDL.Destroy)
            {
                _legend.DeleteColumns();
                // The form is redrawn after the deletion so the control's state matches the
                // changed legend.
                _form.RefreshForm();
            }
        }
        /// <summary>
        /// Works like buttonPickColumns_Click, but for rows.
        /// </summary>
        public void buttonPickRows_Click(object sender, EventArgs e)
        {
            // 2 different purposes on same button: 1) To execute selection of cell rows 2) To undo element type change for last row

            if (buttonPickRows.Tag == null)
            {
                _form.ButtonPickRows_Click();
            }
            else if (buttonPickRows.Tag.ToString() == GlobalConstantsDL.Destroy)
            {
                _legend.DeleteRows();
                _form.RefreshForm();
            }
        }

        /// <summary>
        /// The order matters: the category list is bound first so SelectedValue can match an id,
        /// and the element types are loaded only after a category is chosen. Each step has its own
        /// empty catch, so a missing parameter leaves only that control at its default.
        /// </summary>
        public void Init(CreateLegendForm form)
        {
            _form = form;
            _legend = _form.Legend;

            SetCategoriesDataSource();

            comboBoxLegenComponentViews.DataSource = Legend.GetLegenComponentViews();
            comboBoxLegenComponentViews.ValueMember = "Value";
            comboBoxLegenComponentViews.DisplayMember = "Name";

            Element element = null;

            // Get initial selected category and family symbol from 1st LegendComponent
            try
            {
                // With no categories set, nothing is preselected and only the type list and
                // options are filled.
                if (_legend.DynamicLegend.Categories != null)
                {
                    // There might exist multiple LegendComponents on page 1 but they all should have category set
                    List<Element> lcs = _legend.DynamicLegend.GetLegendComponents(_legend.DynamicLegend.StartBlock);
                    try
                    {
                        // Disable form if no LegendComponents has been selected
                        if (lcs.Count == 0)
                        {
                            panelCategoryData.Enabled = false;
                            // This throws if the category list is empty; the catch swallows it and
                            // leaves the control as it was.
                            this.comboBoxCategories.SelectedIndex = 0;
                        }
                        else
                        {
                            panelCategoryData.Enabled = true;
                            // element is the type shown by the first legend component. It stays
                            // set even if the category lookup below throws, so the element type
                            // can still be preselected.
                            element = lcs[0].GetParameterValueAsElement(BuiltInParameter.LEGEND_COMPONENT);
                            int id = element.Category.Id.IntegerValue;
                            this.comboBoxCategories.SelectedValue = id;
                        }
                    }
                    catch { }

                    // Get legend component view. If multiple LegendComponent for page are selected or have different values then disable control

                    try
                    {
                        // Only one LegendComponent for page1 or none allowed. If different set, disable control
                        if (lcs.Count > 1)
                        {
                            // With several components on the start block the combo is disabled and
                            // not set, since they may show different views.
                            this.comboBoxLegenComponentViews.Enabled = false;
                        }
                        else if (lcs.Count == 1)
                        {
                            // The parameter value is cast to int; if it is another type, the cast
                            // throws and the combo keeps its default.
                            int legenComponentView = (int)lcs[0].GetParameterValue(BuiltInParameter.LEGEND_COMPONENT_VIEW);
                            this.comboBoxLegenComponentViews.SelectedValue = legenComponentView;
                        }
                    }
                    catch { }
                }
            }
            catch { }

            // Runs after the category is selected so the type list belongs to that category.
            GetFamilySymbols();

            // Set element type
            try
            {
                if (element != null)
                {
                    // Types are matched by family name against the "Name" column. The first match
                    // wins, and with no match the selection stays as it was.
                    string elementName = element.GetParameterValue(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM).ToString();
                    for (int i = 0; i < comboBoxElementTypes.Items.Count; ++i)
                    {
                        DataRowView item = this.comboBoxElementTypes.Items[i] as DataRowView;
                        string itemName = item["Name"].ToString();
                        if (itemName == elementName)
                        {
                            this.comboBoxElementTypes.SelectedIndex = i;
                            break;
                        } 
                    }
                }
            }
            catch { }

            // Init checkBoxAddRowNumber
            try
            {
                checkBoxAddRowNumber.Checked = _legend.DynamicLegend.AddRowNumber;
            }
            catch { }

            // Init checkBoxAddGrandTotals
            try
            {
                checkBoxAddGrandTotals.Checked = _legend.DynamicLegend.AddGrandTotals;
            }
            catch { }
        }

        /// <summary>
        /// Sets all revit categories for LegendComponent
        /// </summary>
        public void SetCategoriesDataSource()
        {
            // Set up categories for LegendComponent

            DataTable dt = _legend.GetCategories();

            // A null table leaves the previous binding on the combo.
            if (dt != null)
            {
                // Sorting the DefaultView orders the combo by name, because a DataTable binds
                // through its default view.
                dt.DefaultView.Sort = "Name";
                this.comboBoxCategories.DataSource = dt;
                this.comboBoxCategories.ValueMember = "Id";
                this.comboBoxCategories.DisplayMember = "Name";
            }
        }

        /// <summary>
        /// Gets children of category as element types
        /// </summary>
        private void GetFamilySymbols()
        {
            // Any failure, such as a SelectedValue that is not an int, is swallowed and leaves the
            // previous type list bound.
            try
            {
                if (this.comboBoxCategories != null && this.comboBoxCategories.SelectedValue != null)
                {
                    // Renew list of family symbols based on selected category
                    DataTable dt = _legend.GetElementTypesData((int)comboBoxCategories.SelectedValue);

                    comboBoxElementTypes.DataSource = dt.DefaultView;
                    comboBoxElementTypes.DisplayMember = "Name";
                    comboBoxElementTypes.ValueMember = "ZALTEZAElementHid";
                }
            }
            catch { }
        }

        /// <summary>
        /// The model is updated with the new category before the type list is rebuilt for it.
        /// </summary>
        private void comboBoxCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_form.IsLoaded)
            {
                SetSelectedLegendElements();
                GetFamilySymbols();
            }
        }
        /// <summary>
        /// The designer also wires comboBoxLegenComponentViews to this handler, so a view change
        /// writes to the model too.
        /// </summary>
        private void comboBoxElementTypes_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (_form.IsLoaded)
            {
                SetSelectedLegendElements();
            }
        }

        /// <summary>
        /// Sets revit category and element type on selected LegendComponent elements in current legend
        /// </summary>
        private void SetSelectedLegendElements()
        {
            // Every edit runs in one SubTransaction. Any exception rolls back the whole change, so
            // a failure partway through leaves no component half-updated.
            SubTransaction st = null;
            try
            {
                // Set category and type
                st = new SubTransaction(_legend.DbDocument);
                var status = st.Start();

                // If no ElementType is selected, et is null and the first et.Id throws, which
                // sends control to the rollback below.
                ElementType et = comboBoxElementTypes.SelectedValue as ElementType;

                // These are legend components from start block
                List<Element> lcs = _legend.DynamicLegend.GetLegendComponents(_legend.DynamicLegend.StartBlock);

                // Detail items of start block
                List<Element> dis = _legend.GetDetailItems(_legend.DynamicLegend.StartBlock);

                foreach (Element lc in lcs)
                {
                    // The view is read before the type is changed and written back afterwards, so
                    // a non-zero view survives the type change; 0 is used when the parameter can't
                    // be read.
                    int view = lc.GetParameterValueAsInteger(BuiltInParameter.LEGEND_COMPONENT_VIEW, 0);
                    bool result = lc.SetParameterValue(BuiltInParameter.LEGEND_COMPONENT, et.Id);
                    if (view != 0)
                    {
                        result = lc.SetParameterValue(BuiltInParameter.LEGEND_COMPONENT_VIEW, view);
                    }
                }

                // Only a single component takes its view from the combo; with several, each keeps
                // the view restored above.
                if (lcs.Count == 1)
                {
                    int legendComponentView = (int)comboBoxLegenComponentViews.SelectedValue;
                    bool isSuccess = lcs[0].SetParameterValue(BuiltInParameter.LEGEND_COMPONENT_VIEW, legendComponentView);
                }

                //update the detail items
                foreach (Element element in dis)
                {
                    // Parameters of the chosen type are copied onto each detail item of the start
                    // block so they match the new type.
                    et.CopyAllInstanceOrTypeParameters(element);
                }

                // The subtransaction is handed to the legend together with the view regeneration.
                _legend.RegenerateView(st);
            }
            catch
            {
                // Rollback is tried only on a started, unfinished subtransaction; errors during
                // rollback are swallowed so the finally block still disposes it.
                try
                {
                    if (st != null && st.HasStarted() && !st.HasEnded())
                    {
                        st.RollBack();
                    }
                }
                catch { }
            }
            finally
            {
                if (st != null)
                {
                    st.Dispose();
                }
            }
        }

        /// <summary>
        /// IsLoaded is cleared while the dialog runs and the combos are rebound, so the change
        /// handlers don't write to the model in between.
        /// </summary>
        private void buttonSelectCategory_Click(object sender, EventArgs e)
        {
            _form.IsLoaded = false;

            // Pop SelectCategory dialog
            DataTable dt = comboBoxCategories.DataSource as DataTable;
            // The dialog gets a copy of the bound table, so its edits don't change the combo's
            // data source.
            SelectCategoryDL selectCategoryDL = new SelectCategoryDL(_legend.DbDocument, dt.Copy(), true);
            selectCategoryDL.ShowDialog();

            // On OK the categories are replaced as a whole rather than merged; any other result
            // leaves the legend's categories unchanged.
            if (selectCategoryDL.DialogResult == DialogResult.OK)
            {
                // Categories have been set. Refresh.
                _legend.DynamicLegend.Categories = new List<CategoryDL>();

                Dictionary<string, Category> selectedCategories = selectCategoryDL.GetSelectedCategories();

                foreach (Category category in selectedCategories.Values)
                {
                    _legend.DynamicLegend.AddCategory(category);
                }


                SetCategoriesDataSource();

                List<ElementInfoCS> infoList = selectCategoryDL.GetSelectedCategoriesElements();
                // The form's element browser is filled again with the elements of the newly chosen
                // categories.
                _form.elementBrowser.InitData(infoList, null);
            }

            _form.IsLoaded = true;
        }

        /// <summary>
        /// The raw text is handed over unparsed; SetRowsPerPage reads it, and the form then
        /// recomputes the row count.
        /// </summary>
        private void textBoxRowsPerPage_TextChanged(object sender, EventArgs e)
        {
            if (_form.IsLoaded)
            {
                _legend.DynamicLegend.SetRowsPerPage(textBoxRowsPerPage.Text);
                _form.SetNumberOfRows();
            }
        }

        /// <summary>
        ///  Sets label value to show amount of legend pages
        /// </summary>
        public void SetPageCount()
        {
            // The label and textbox stay unchanged if the pages data is null or an exception is
            // thrown.
            try
            {
                Legend.LegendPagesDataExtractionType type = Legend.LegendPagesDataExtractionType.Undefined;
                Legend.LegendPagesData data = _legend.GetPagesData(ref type);
                if (data != null)
                {
                    labelNumberOfPagesValue.Text = data.Pages.Count.ToString();

                    // If origin is parameterList then disable textBoxRowsPerPage
                    if (type == Legend.LegendPagesDataExtractionType.ParameterList)
                    {
                        // When pages come from a parameter list, the rows-per-page text box is
                        // disabled so the page split can't be edited.
                        textBoxRowsPerPage.Enabled = false;
                    }
                    else
                    {
                        textBoxRowsPerPage.Enabled = true;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        ///  Gets number of pages of existing legend
        /// </summary>
        public int GetPageCount()
        {
            // Returns 1 when the pages data is null or can't be read; for example, a legend with
            // no pages data reports one page.
            try
            {
                Legend.LegendPagesDataExtractionType type = Legend.LegendPagesDataExtractionType.Undefined;
                Legend.LegendPagesData data = _legend.GetPagesData(ref type);
                if (data != null)
                {
                    return data.Pages.Count;
                }
            }
            catch { }

            return 1;
        }

        /// <summary>
        /// The flag is stored on the model, and then all column elements are refreshed so the
        /// row-number column is added or removed.
        /// </summary>
        private void checkBoxAddRowNumber_CheckedChanged(object sender, EventArgs e)
        {
            if (_form.IsLoaded)
            {
                _legend.DynamicLegend.AddRowNumber = checkBoxAddRowNumber.Checked;
                _form.RefreshColumnsElements(null);
            }
        }

        /// <summary>
        /// Works like the row-number option, but for grand totals.
        /// </summary>
        private void checkBoxAddGrandTotals_CheckedChanged(object sender, EventArgs e)
        {
            if (_form.IsLoaded)
            {
                _legend.DynamicLegend.AddGrandTotals = checkBoxAddGrandTotals.Checked;
                _form.RefreshColumnsElements(null);
            }
        }


        #endregion

        #region Designer code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit Dispose call, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call disposes the child controls and releases the control's handle.
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonPickColumns = new System.Windows.Forms.Button();
            this.buttonPickRows = new System.Windows.Forms.Button();
            this.comboBoxCategories = new System.Windows.Forms.ComboBox();
            this.labelCategory = new System.Windows.Forms.Label();
            this.comboBoxElementTypes = new System.Windows.Forms.ComboBox();
            this.labelElementTypes = new System.Windows.Forms.Label();
            this.comboBoxLegenComponentViews = new System.Windows.Forms.ComboBox();
            this.labelLegenComponentViews = new System.Windows.Forms.Label();
            this.panelLegendBlock = new System.Windows.Forms.Panel();
            this.tableLayoutPanelOptions = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxAddRowNumber = new System.Windows.Forms.CheckBox();
            this.checkBoxAddGrandTotals = new System.Windows.Forms.CheckBox();
            this.groupBoxLegendBlockData = new System.Windows.Forms.GroupBox();
            this.groupBoxLegendPageData = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxRowsPerPage = new System.Windows.Forms.TextBox();
            this.labelNumberOfPagesValue = new System.Windows.Forms.Label();
            this.labelNumberOfRows = new System.Windows.Forms.Label();
            this.labelNumberOfRowsValue = new System.Windows.Forms.Label();
            this.labelNumberOfPages = new System.Windows.Forms.Label();
            this.labelRowsPerPage = new System.Windows.Forms.Label();
            this.panelCategoryData = new System.Windows.Forms.Panel();
            this.panelLegendBlock.SuspendLayout();
            this.tableLayoutPanelOptions.SuspendLayout();
            this.groupBoxLegendBlockData.SuspendLayout();
            this.groupBoxLegendPageData.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPickColumns
            // 
            this.buttonPickColumns.Location = new System.Drawing.Point(4, 491);
            this.buttonPickColumns.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonPickColumns.MinimumSize = new System.Drawing.Size(120, 0);
            this.buttonPickColumns.Name = "buttonPickColumns";
            this.buttonPickColumns.Size = new System.Drawing.Size(248, 35);
            this.buttonPickColumns.TabIndex = 100;
            this.buttonPickColumns.Text = "Pick Columns";
            this.buttonPickColumns.UseVisualStyleBackColor = true;
            this.buttonPickColumns.Click += new System.EventHandler(this.buttonPickColumns_Click);
            // 
            // buttonPickRows
            // 
            this.buttonPickRows.Location = new System.Drawing.Point(4, 535);
            this.buttonPickRows.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonPickRows.MinimumSize = new System.Drawing.Size(120, 0);
            this.buttonPickRows.Name = "buttonPickRows";
            this.buttonPickRows.Size = new System.Drawing.Size(248, 35);
            this.buttonPickRows.TabIndex = 200;
            this.buttonPickRows.Text = "Pick Rows";
            this.buttonPickRows.UseVisualStyleBackColor = true;
            this.buttonPickRows.Click += new System.EventHandler(this.buttonPickRows_Click);
            // 
            // comboBoxCategories
            // 
            this.comboBoxCategories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategories.FormattingEnabled = true;
            this.comboBoxCategories.Location = new System.Drawing.Point(4, 57);
            this.comboBoxCategories.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.comboBoxCategories.Name = "comboBoxCategories";
            this.comboBoxCategories.Size = new System.Drawing.Size(241, 28);
            this.comboBoxCategories.TabIndex = 201;
            this.comboBoxCategories.SelectedIndexChanged += new System.EventHandler(this.comboBoxCategories_SelectedIndexChanged);
            this.buttonSelectCategory = new System.Windows.Forms.Button();
            this.buttonSelectCategory.Name = "LegendControl_buttonSelectCategory";
            this.buttonSelectCategory.Text = "...";
            this.buttonSelectCategory.Size = new System.Drawing.Size(30, 26);
            this.buttonSelectCategory.Location = new System.Drawing.Point(this.comboBoxCategories.Right + 4, this.comboBoxCategories.Top);
            this.buttonSelectCategory.Click += new System.EventHandler(this.buttonSelectCategory_Click);
            // 
            // labelCategory
            // 
            this.labelCategory.AutoSize = true;
            this.labelCategory.Location = new System.Drawing.Point(9, 31);
            this.labelCategory.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCategory.Name = "labelCategory";
            this.labelCategory.Size = new System.Drawing.Size(73, 20);
            this.labelCategory.TabIndex = 202;
            this.labelCategory.Text = "Category";
            // 
            // comboBoxElementTypes
            // 
            this.comboBoxElementTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxElementTypes.FormattingEnabled = true;
            this.comboBoxElementTypes.Location = new System.Drawing.Point(4, 125);
            this.comboBoxElementTypes.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.comboBoxElementTypes.Name = "comboBoxElementTypes";
            this.comboBoxElementTypes.Size = new System.Drawing.Size(241, 28);
            this.comboBoxElementTypes.TabIndex = 201;
            this.comboBoxElementTypes.SelectedIndexChanged += new System.EventHandler(this.comboBoxElementTypes_SelectedIndexChanged);
            // 
            // labelElementTypes
            // 
            this.labelElementTypes.AutoSize = true;
            this.labelElementTypes.Location = new System.Drawing.Point(9, 98);
            this.labelElementTypes.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelElementTypes.Name = "labelElementTypes";
            this.labelElementTypes.Size = new System.Drawing.Size(114, 20);
            this.labelElementTypes.TabIndex = 202;
            this.labelElementTypes.Text = "Element Types";
            // 
            // comboBoxLegenComponentViews
            // 
            this.comboBoxLegenComponentViews.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLegenComponentViews.FormattingEnabled = true;
            this.comboBoxLegenComponentViews.Location = new System.Drawing.Point(4, 192);
            this.comboBoxLegenComponentViews.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.comboBoxLegenComponentViews.Name = "comboBoxLegenComponentViews";
            this.comboBoxLegenComponentViews.Size = new System.Drawing.Size(241, 28);
            this.comboBoxLegenComponentViews.TabIndex = 201;
            this.comboBoxLegenComponentViews.SelectedIndexChanged += new System.EventHandler(this.comboBoxElementTypes_SelectedIndexChanged);
            // 
            // labelLegenComponentViews
            // 
            this.labelLegenComponentViews.AutoSize = true;
            this.labelLegenComponentViews.Location = new System.Drawing.Point(9, 166);
            this.labelLegenComponentViews.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLegenComponentViews.Name = "labelLegenComponentViews";
            this.labelLegenComponentViews.Size = new System.Drawing.Size(187, 20);
            this.labelLegenComponentViews.TabIndex = 202;
            this.labelLegenComponentViews.Text = "Legen Component Views";
            // 
            // panelLegendBlock
            // 
            this.panelLegendBlock.Controls.Add(this.tableLayoutPanelOptions);
            this.panelLegendBlock.Controls.Add(this.groupBoxLegendBlockData);
            this.panelLegendBlock.Controls.Add(this.groupBoxLegendPageData);
            this.panelLegendBlock.Controls.Add(this.panelCategoryData);
            this.panelLegendBlock.Location = new System.Drawing.Point(0, 0);
            this.panelLegendBlock.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelLegendBlock.Name = "panelLegendBlock";
            this.panelLegendBlock.Size = new System.Drawing.Size(252, 482);
            this.panelLegendBlock.TabIndex = 203;
            // 
            // tableLayoutPanelOptions
            // 
            this.tableLayoutPanelOptions.ColumnCount = 1;
            this.tableLayoutPanelOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelOptions.Controls.Add(this.checkBoxAddRowNumber, 0, 0);
            this.tableLayoutPanelOptions.Controls.Add(this.checkBoxAddGrandTotals, 0, 1);
            this.tableLayoutPanelOptions.Location = new System.Drawing.Point(4, 243);
            this.tableLayoutPanelOptions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanelOptions.Name = "tableLayoutPanelOptions";
            this.tableLayoutPanelOptions.RowCount = 2;
            this.tableLayoutPanelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanelOptions.Size = new System.Drawing.Size(266, 72);
            this.tableLayoutPanelOptions.TabIndex = 205;
            // 
            // checkBoxAddRowNumber
            // 
            this.checkBoxAddRowNumber.AutoSize = true;
            this.checkBoxAddRowNumber.Location = new System.Drawing.Point(4, 5);
            this.checkBoxAddRowNumber.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxAddRowNumber.Name = "checkBoxAddRowNumber";
            this.checkBoxAddRowNumber.Size = new System.Drawing.Size(160, 24);
            this.checkBoxAddRowNumber.TabIndex = 204;
            this.checkBoxAddRowNumber.Text = "Add Row Number";
            this.checkBoxAddRowNumber.UseVisualStyleBackColor = true;
            this.checkBoxAddRowNumber.CheckedChanged += new System.EventHandler(this.checkBoxAddRowNumber_CheckedChanged);
            // 
            // checkBoxAddGrandTotals
            // 
            this.checkBoxAddGrandTotals.AutoSize = true;
            this.checkBoxAddGrandTotals.Location = new System.Drawing.Point(4, 40);
            this.checkBoxAddGrandTotals.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxAddGrandTotals.Name = "checkBoxAddGrandTotals";
            this.checkBoxAddGrandTotals.Size = new System.Drawing.Size(160, 24);
            this.checkBoxAddGrandTotals.TabIndex = 204;
            this.checkBoxAddGrandTotals.Text = "Add Grand Totals";
            this.checkBoxAddGrandTotals.UseVisualStyleBackColor = true;
            this.checkBoxAddGrandTotals.CheckedChanged += new System.EventHandler(this.checkBoxAddGrandTotals_CheckedChanged);
            // 
            // groupBoxLegendBlockData
            // 
            this.groupBoxLegendBlockData.Controls.Add(this.labelCategory);
            this.groupBoxLegendBlockData.Controls.Add(this.comboBoxCategories);
            this.groupBoxLegendBlockData.Controls.Add(this.buttonSelectCategory);
            this.groupBoxLegendBlockData.Controls.Add(this.comboBoxLegenComponentViews);
            this.groupBoxLegendBlockData.Controls.Add(this.labelLegenComponentViews);
            this.groupBoxLegendBlockData.Controls.Add(this.comboBoxElementTypes);
            this.groupBoxLegendBlockData.Controls.Add(this.labelElementTypes);
            this.groupBoxLegendBlockData.Location = new System.Drawing.Point(0, 0);
            this.groupBoxLegendBlockData.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxLegendBlockData.Name = "groupBoxLegendBlockData";
            this.groupBoxLegendBlockData.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxLegendBlockData.Size = new System.Drawing.Size(270, 235);
            this.groupBoxLegendBlockData.TabIndex = 204;
            this.groupBoxLegendBlockData.TabStop = false;
            this.groupBoxLegendBlockData.Text = "Legend Block Data";
            // 
            // groupBoxLegendPageData
            // 
            this.groupBoxLegendPageData.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxLegendPageData.Location = new System.Drawing.Point(4, 326);
            this.groupBoxLegendPageData.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxLegendPageData.Name = "groupBoxLegendPageData";
            this.groupBoxLegendPageData.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxLegendPageData.Size = new System.Drawing.Size(266, 152);
            this.groupBoxLegendPageData.TabIndex = 204;
            this.groupBoxLegendPageData.TabStop = false;
            this.groupBoxLegendPageData.Text = "Legend Page\nData";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.textBoxRowsPerPage, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelNumberOfPagesValue, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelNumberOfRows, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelNumberOfRowsValue, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelNumberOfPages, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelRowsPerPage, 0, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(9, 29);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(190, 114);
            this.tableLayoutPanel1.TabIndex = 204;
            // 
            // textBoxRowsPerPage
            // 
            this.textBoxRowsPerPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxRowsPerPage.Location = new System.Drawing.Point(136, 81);
            this.textBoxRowsPerPage.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textBoxRowsPerPage.Name = "textBoxRowsPerPage";
            this.textBoxRowsPerPage.Size = new System.Drawing.Size(50, 26);
            this.textBoxRowsPerPage.TabIndex = 203;
            this.textBoxRowsPerPage.TextChanged += new System.EventHandler(this.textBoxRowsPerPage_TextChanged);
            // 
            // labelNumberOfPagesValue
            // 
            this.labelNumberOfPagesValue.AutoSize = true;
            this.labelNumberOfPagesValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelNumberOfPagesValue.Location = new System.Drawing.Point(136, 38);
            this.labelNumberOfPagesValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelNumberOfPagesValue.Name = "labelNumberOfPagesValue";
            this.labelNumberOfPagesValue.Size = new System.Drawing.Size(50, 38);
            this.labelNumberOfPagesValue.TabIndex = 202;
            this.labelNumberOfPagesValue.Text = "N/A";
            this.labelNumberOfPagesValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelNumberOfRows
            // 
            this.labelNumberOfRows.AutoSize = true;
            this.labelNumberOfRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelNumberOfRows.Location = new System.Drawing.Point(0, 0);
            this.labelNumberOfRows.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.labelNumberOfRows.Name = "labelNumberOfRows";
            this.labelNumberOfRows.Size = new System.Drawing.Size(132, 38);
            this.labelNumberOfRows.TabIndex = 202;
            this.labelNumberOfRows.Text = "Number of Rows";
            this.labelNumberOfRows.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelNumberOfRowsValue
            // 
            this.labelNumberOfRowsValue.AutoSize = true;
            this.labelNumberOfRowsValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelNumberOfRowsValue.Location = new System.Drawing.Point(136, 0);
            this.labelNumberOfRowsValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelNumberOfRowsValue.Name = "labelNumberOfRowsValue";
            this.labelNumberOfRowsValue.Size = new System.Drawing.Size(50, 38);
            this.labelNumberOfRowsValue.TabIndex = 202;
            this.labelNumberOfRowsValue.Text = "N/A";
            this.labelNumberOfRowsValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelNumberOfPages
            // 
            this.labelNumberOfPages.AutoSize = true;
            this.labelNumberOfPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelNumberOfPages.Location = new System.Drawing.Point(0, 38);
            this.labelNumberOfPages.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.labelNumberOfPages.Name = "labelNumberOfPages";
            this.labelNumberOfPages.Size = new System.Drawing.Size(132, 38);
            this.labelNumberOfPages.TabIndex = 202;
            this.labelNumberOfPages.Text = "Number of Pages";
            this.labelNumberOfPages.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelRowsPerPage
            // 
            this.labelRowsPerPage.AutoSize = true;
            this.labelRowsPerPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelRowsPerPage.Location = new System.Drawing.Point(0, 76);
            this.labelRowsPerPage.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.labelRowsPerPage.Name = "labelRowsPerPage";
            this.labelRowsPerPage.Size = new System.Drawing.Size(132, 38);
            this.labelRowsPerPage.TabIndex = 202;
            this.labelRowsPerPage.Text = "Rows per Page";
            this.labelRowsPerPage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelCategoryData
            // 
            this.panelCategoryData.Location = new System.Drawing.Point(0, 55);
            this.panelCategoryData.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelCategoryData.Name = "panelCategoryData";
            this.panelCategoryData.Size = new System.Drawing.Size(270, 180);
            this.panelCategoryData.TabIndex = 203;
            // 
            // LegendControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelLegendBlock);
            this.Controls.Add(this.buttonPickColumns);
            this.Controls.Add(this.buttonPickRows);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "LegendControl";
            this.Size = new System.Drawing.Size(597, 729);
            this.panelLegendBlock.ResumeLayout(false);
            this.tableLayoutPanelOptions.ResumeLayout(false);
            this.tableLayoutPanelOptions.PerformLayout();
            this.groupBoxLegendBlockData.ResumeLayout(false);
            this.groupBoxLegendBlockData.PerformLayout();
            this.groupBoxLegendPageData.ResumeLayout(false);
            this.groupBoxLegendPageData.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
