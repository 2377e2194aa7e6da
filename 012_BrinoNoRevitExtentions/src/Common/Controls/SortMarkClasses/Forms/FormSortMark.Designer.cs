using System;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Forms;

[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
public partial class FormSortMark : System.Windows.Forms.Form, BrinoNo.Revit.Extentions.Common.ConfigurationFiles.IConfigurationView<BrinoNo.Repository.Common.DeserializedObjectFromFile<BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config.SMConfig>>, BrinoNo.Revit.Extentions.Utilities.IF1Help
{

	//Form overrides dispose to clean up the component list.
	[System.Diagnostics.DebuggerNonUserCode()]
	protected override void Dispose(bool disposing)
	{
		try
		{
			if (disposing && components is not null)
			{
				components.Dispose();
			}
		}
		finally
		{
			base.Dispose(disposing);
		}
	}

	//Required by the Windows Form Designer
	private System.ComponentModel.IContainer components;
	internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
	internal System.Windows.Forms.Button ButtonOK;
	internal System.Windows.Forms.Button ButtonCancel;
	private Autodesk.Revit.DB.Category _category;

	//NOTE: The following procedure is required by the Windows Form Designer
	//It can be modified using the Windows Form Designer.  
	//Do not modify it using the code editor.
	[System.Diagnostics.DebuggerStepThrough()]
	private void InitializeComponent()
	{
		TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
		CheckBoxNonCompact = new System.Windows.Forms.CheckBox();
		CheckBoxNonCompact.CheckedChanged += new EventHandler(CheckBoxNonCompact_CheckedChanged);
		checkBoxUseProjectUnitRounding = new System.Windows.Forms.CheckBox();
		checkBoxUseProjectUnitRounding.CheckedChanged += new EventHandler(CheckBoxUseProjectUnitRounding_CheckedChanged);
		ButtonOK = new System.Windows.Forms.Button();
		ButtonOK.Click += new EventHandler(buttonOK_Click);
		ButtonCancel = new System.Windows.Forms.Button();
		ButtonCancel.Click += new EventHandler(Cancel_Button_Click);
		buttonBack = new System.Windows.Forms.Button();
		buttonBack.Click += new EventHandler(buttonBack_Click);
		buttonSelectFiltered = new System.Windows.Forms.Button();
		buttonSelectFiltered.Click += new EventHandler(buttonSelectFiltered_Click);
		TabControl1 = new System.Windows.Forms.TabControl();
		TabPageGrouping = new System.Windows.Forms.TabPage();
		GroupBoxGrouping = new System.Windows.Forms.GroupBox();
		TableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
		LabelDescGrouping = new System.Windows.Forms.Label();
		SmParameterCollectorGroupBy = new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMParameterCollector();
		SmParameterCollectorGroupBy.ParametersChanged += new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMParameterCollector.ParametersChangedEventHandler(SmParameterCollectorGroupBy_ParametersChanged);
		TabPageFiltering = new System.Windows.Forms.TabPage();
		GroupBoxFiltering = new System.Windows.Forms.GroupBox();
		tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
		simpleFilteringView1 = new BrinoNo.CommonControls.UI.View.FilteringViewWithNextBooleanOperationSelection();
		simpleFilteringView2 = new BrinoNo.CommonControls.UI.View.FilteringViewWithNextBooleanOperationSelection();
		simpleFilteringView3 = new BrinoNo.CommonControls.UI.View.FilteringViewWithNextBooleanOperationSelection();
		labelBracketStart = new System.Windows.Forms.Label();
		labelBrackedEnd = new System.Windows.Forms.Label();
		TabPageNumbering = new System.Windows.Forms.TabPage();
		GroupBoxNumbering = new System.Windows.Forms.GroupBox();
		TableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
		CheckBoxDoNotNumberTheOnlyItemInGroup = new System.Windows.Forms.CheckBox();
		CheckBoxDoNotNumberTheOnlyItemInGroup.CheckedChanged += new EventHandler(CheckBoxDoNotNumberTheOnlyItemInGroup_CheckedChanged);
		LabelDescNumbering = new System.Windows.Forms.Label();
		SmParameterCollectorNumberBy = new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMParameterCollector();
		SmParameterCollectorNumberBy.ParametersChanged += new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMParameterCollector.ParametersChangedEventHandler(SMParameterCollectorNumberBy_ParametersChanged);
		TabPageSubNumbering = new System.Windows.Forms.TabPage();
		GroupBoxSubNumbering = new System.Windows.Forms.GroupBox();
		TableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
		LabelDescSubNumbering = new System.Windows.Forms.Label();
		SmParameterCollectorSubNumberBy = new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMParameterCollector();
		SmParameterCollectorSubNumberBy.ParametersChanged += new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMParameterCollector.ParametersChangedEventHandler(SmParameterCollectorSubNumberBy_ParametersChanged);
		CheckBoxDoNotSubNumberTheOnlyItemInGroup = new System.Windows.Forms.CheckBox();
		CheckBoxDoNotSubNumberTheOnlyItemInGroup.CheckedChanged += new EventHandler(CheckBoxDoNotSubNumberTheOnlyItemInGroup_CheckedChanged);
		TabPageSorting = new System.Windows.Forms.TabPage();
		GroupBoxSorting = new System.Windows.Forms.GroupBox();
		TableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
		SmParameterCollectorSortBy = new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMParameterCollector();
		SmParameterCollectorSortBy.ParametersChanged += new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMParameterCollector.ParametersChangedEventHandler(SmParameterCollectorSortBy_ParametersChanged);
		tableLayoutPanelSortType = new System.Windows.Forms.TableLayoutPanel();
		radioButtonAscending = new System.Windows.Forms.RadioButton();
		LabelDescSorting = new System.Windows.Forms.Label();
		radioButtonDescending = new System.Windows.Forms.RadioButton();
		radioButtonDescending.CheckedChanged += new EventHandler(radioButtonDescending_CheckedChanged);
		labelSortBy = new System.Windows.Forms.Label();
		TabPageMarks = new System.Windows.Forms.TabPage();
		TabPageWallMarks = new System.Windows.Forms.TabPage();
		GroupBoxMarks = new System.Windows.Forms.GroupBox();
		GroupBoxWallMarks = new System.Windows.Forms.GroupBox();
		TableLayoutPanelStructuralMarks = new System.Windows.Forms.TableLayoutPanel();
		TableLayoutPanelWallMarks = new System.Windows.Forms.TableLayoutPanel();
		LabelDescMarks = new System.Windows.Forms.Label();
		SmEnumsConfiguratorMarks = new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMEnumsConfigurator();
		SmWallEnumsConfiguratorMarks = new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMWallEnumsConfigurator();
		TabPageSortMark = new System.Windows.Forms.TabPage();
		GroupBoxSortMark = new System.Windows.Forms.GroupBox();
		TableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
		LabelDescSortMark = new System.Windows.Forms.Label();
		SmMarkConfiguratorSortMark = new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMMarkConfigurator();
		Label8 = new System.Windows.Forms.Label();
		tlpMain = new System.Windows.Forms.TableLayoutPanel();
		Panel1 = new System.Windows.Forms.Panel();
		TableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
		LabelCategory = new System.Windows.Forms.Label();
		LabelSortMarkCategory = new System.Windows.Forms.Label();
		LabelParameter = new System.Windows.Forms.Label();
		ButtonSortMarkParameter = new System.Windows.Forms.Button();
		ButtonSortMarkParameter.Click += new EventHandler(LabelSortMarkParameter_Click);
		LabelElements = new System.Windows.Forms.Label();
		LabelSortMarkElements = new System.Windows.Forms.Label();
		groupBoxConfigurations = new System.Windows.Forms.GroupBox();
		smConfigurationControl1 = new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMConfigurationControl();
		MyListBoxCollector1 = new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses.MyListBoxCollector();
		checkBoxExcludeVoids = new System.Windows.Forms.CheckBox();
		CheckBoxKeepMarkValue = new System.Windows.Forms.CheckBox();
		CheckBoxClearSortingDataForElements = new System.Windows.Forms.CheckBox();
		TableLayoutPanel1.SuspendLayout();
		TabControl1.SuspendLayout();
		TabPageGrouping.SuspendLayout();
		GroupBoxGrouping.SuspendLayout();
		TableLayoutPanel7.SuspendLayout();
		TabPageFiltering.SuspendLayout();
		GroupBoxFiltering.SuspendLayout();
		tableLayoutPanel2.SuspendLayout();
		TabPageNumbering.SuspendLayout();
		GroupBoxNumbering.SuspendLayout();
		TableLayoutPanel5.SuspendLayout();
		TabPageSubNumbering.SuspendLayout();
		GroupBoxSubNumbering.SuspendLayout();
		TableLayoutPanel3.SuspendLayout();
		TabPageSorting.SuspendLayout();
		GroupBoxSorting.SuspendLayout();
		TableLayoutPanel8.SuspendLayout();
		tableLayoutPanelSortType.SuspendLayout();
		TabPageMarks.SuspendLayout();
		TabPageWallMarks.SuspendLayout();
		GroupBoxMarks.SuspendLayout();
		GroupBoxWallMarks.SuspendLayout();
		TableLayoutPanelStructuralMarks.SuspendLayout();
		TableLayoutPanelWallMarks.SuspendLayout();
		TabPageSortMark.SuspendLayout();
		GroupBoxSortMark.SuspendLayout();
		TableLayoutPanel10.SuspendLayout();
		tlpMain.SuspendLayout();
		Panel1.SuspendLayout();
		TableLayoutPanel4.SuspendLayout();
		groupBoxConfigurations.SuspendLayout();
		this.SuspendLayout();
		//TableLayoutPanel1
		TableLayoutPanel1.AutoSize = true;
		TableLayoutPanel1.ColumnCount = 5;
		TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		TableLayoutPanel1.Controls.Add(CheckBoxNonCompact, 0, 0);
		TableLayoutPanel1.Controls.Add(checkBoxUseProjectUnitRounding, 1, 0);
		TableLayoutPanel1.Controls.Add(ButtonOK, 3, 3);
		TableLayoutPanel1.Controls.Add(ButtonCancel, 4, 3);
		TableLayoutPanel1.Controls.Add(buttonBack, 1, 3);
		TableLayoutPanel1.Controls.Add(buttonSelectFiltered, 0, 3);
		TableLayoutPanel1.Controls.Add(CheckBoxKeepMarkValue, 0, 1);
		TableLayoutPanel1.Controls.Add(checkBoxExcludeVoids, 0, 2);
		TableLayoutPanel1.Controls.Add(CheckBoxClearSortingDataForElements, 1, 1);
		TableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
		TableLayoutPanel1.Location = new System.Drawing.Point(0, 586);
		TableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
		TableLayoutPanel1.Name = "TableLayoutPanel1";
		TableLayoutPanel1.RowCount = 4;
		TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
		TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
		TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
		TableLayoutPanel1.Size = new System.Drawing.Size(692, 75);
		TableLayoutPanel1.TabIndex = 0;
		//CheckBoxNonCompact
		CheckBoxNonCompact.Anchor = System.Windows.Forms.AnchorStyles.Left;
		CheckBoxNonCompact.AutoSize = true;
		CheckBoxNonCompact.Location = new System.Drawing.Point(3, 3);
		CheckBoxNonCompact.Name = "CheckBoxNonCompact";
		CheckBoxNonCompact.Size = new System.Drawing.Size(300, 17);
		CheckBoxNonCompact.TabIndex = 2;
		CheckBoxNonCompact.Text = "Enable Non-Compact Numbering (preserve used numbers)";
		CheckBoxNonCompact.UseVisualStyleBackColor = true;
		//checkBoxUseProjectUnitRounding
		checkBoxUseProjectUnitRounding.Anchor = System.Windows.Forms.AnchorStyles.Left;
		checkBoxUseProjectUnitRounding.AutoSize = true;
		checkBoxUseProjectUnitRounding.Location = new System.Drawing.Point(309, 3);
		checkBoxUseProjectUnitRounding.Name = "checkBoxUseProjectUnitRounding";
		checkBoxUseProjectUnitRounding.Size = new System.Drawing.Size(152, 17);
		checkBoxUseProjectUnitRounding.TabIndex = 2;
		checkBoxUseProjectUnitRounding.Text = "Use Project Unit Rounding";
		checkBoxUseProjectUnitRounding.UseVisualStyleBackColor = true;
		//ButtonOK
		ButtonOK.Anchor = System.Windows.Forms.AnchorStyles.None;
		ButtonOK.Location = new System.Drawing.Point(549, 49);
		ButtonOK.Name = "ButtonOK";
		ButtonOK.Size = new System.Drawing.Size(67, 23);
		ButtonOK.TabIndex = 0;
		ButtonOK.Text = "OK";
		//ButtonCancel
		ButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
		ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		ButtonCancel.Location = new System.Drawing.Point(622, 49);
		ButtonCancel.Name = "ButtonCancel";
		ButtonCancel.Size = new System.Drawing.Size(67, 23);
		ButtonCancel.TabIndex = 1;
		ButtonCancel.Text = "Cancel";
		//buttonBack
		buttonBack.Anchor = System.Windows.Forms.AnchorStyles.Right;
		TableLayoutPanel1.SetColumnSpan(buttonBack, 2);
		buttonBack.Location = new System.Drawing.Point(476, 49);
		buttonBack.Name = "buttonBack";
		buttonBack.Size = new System.Drawing.Size(67, 23);
		buttonBack.TabIndex = 0;
		buttonBack.Text = "Back";
		//buttonSelectFiltered
		buttonSelectFiltered.Anchor = System.Windows.Forms.AnchorStyles.Left;
		buttonSelectFiltered.AutoSize = true;
		buttonSelectFiltered.Location = new System.Drawing.Point(3, 49);
		buttonSelectFiltered.Name = "buttonSelectFiltered";
		buttonSelectFiltered.Size = new System.Drawing.Size(100, 23);
		buttonSelectFiltered.TabIndex = 0;
		buttonSelectFiltered.Text = "Select by Filtering";
		//TabControl1
		TabControl1.Controls.Add(TabPageGrouping);
		TabControl1.Controls.Add(TabPageFiltering);
		TabControl1.Controls.Add(TabPageNumbering);
		TabControl1.Controls.Add(TabPageSubNumbering);
		TabControl1.Controls.Add(TabPageSorting);
		TabControl1.Controls.Add(TabPageMarks);
		TabControl1.Controls.Add(TabPageWallMarks);
		TabControl1.Controls.Add(TabPageSortMark);
		TabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
		TabControl1.Location = new System.Drawing.Point(3, 84);
		TabControl1.Name = "TabControl1";
		TabControl1.SelectedIndex = 0;
		TabControl1.Size = new System.Drawing.Size(686, 499);
		TabControl1.TabIndex = 25;
		//TabPageGrouping
		TabPageGrouping.Controls.Add(GroupBoxGrouping);
		TabPageGrouping.Location = new System.Drawing.Point(4, 22);
		TabPageGrouping.Name = "TabPageGrouping";
		TabPageGrouping.Padding = new System.Windows.Forms.Padding(3);
		TabPageGrouping.Size = new System.Drawing.Size(678, 473);
		TabPageGrouping.TabIndex = 0;
		TabPageGrouping.Text = "Grouping";
		TabPageGrouping.UseVisualStyleBackColor = true;
		//GroupBoxGrouping
		GroupBoxGrouping.Controls.Add(TableLayoutPanel7);
		GroupBoxGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
		GroupBoxGrouping.Location = new System.Drawing.Point(3, 3);
		GroupBoxGrouping.Name = "GroupBoxGrouping";
		GroupBoxGrouping.Size = new System.Drawing.Size(672, 467);
		GroupBoxGrouping.TabIndex = 3;
		GroupBoxGrouping.TabStop = false;
		GroupBoxGrouping.Text = "Configure Grouping of elements";
		//TableLayoutPanel7
		TableLayoutPanel7.ColumnCount = 1;
		TableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanel7.Controls.Add(LabelDescGrouping, 0, 0);
		TableLayoutPanel7.Controls.Add(SmParameterCollectorGroupBy, 0, 1);
		TableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
		TableLayoutPanel7.Location = new System.Drawing.Point(3, 16);
		TableLayoutPanel7.Name = "TableLayoutPanel7";
		TableLayoutPanel7.RowCount = 2;
		TableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40.0f));
		TableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanel7.Size = new System.Drawing.Size(666, 448);
		TableLayoutPanel7.TabIndex = 4;
		//LabelDescGrouping
		LabelDescGrouping.AutoSize = true;
		LabelDescGrouping.Location = new System.Drawing.Point(3, 0);
		LabelDescGrouping.Name = "LabelDescGrouping";
		LabelDescGrouping.Size = new System.Drawing.Size(288, 26);
		LabelDescGrouping.TabIndex = 1;
		LabelDescGrouping.Text = "Select parameters to group elements and isolate numbering." + '\r' + '\n' + "Do not select any parameters for global element numbering.";
		//SmParameterCollectorGroupBy
		SmParameterCollectorGroupBy.Dock = System.Windows.Forms.DockStyle.Fill;
		SmParameterCollectorGroupBy.Location = new System.Drawing.Point(3, 43);
		SmParameterCollectorGroupBy.Name = "SmParameterCollectorGroupBy";
		SmParameterCollectorGroupBy.Size = new System.Drawing.Size(660, 352);
		SmParameterCollectorGroupBy.Sorted = true;
		SmParameterCollectorGroupBy.TabIndex = 3;
		//TabPageFiltering
		TabPageFiltering.Controls.Add(GroupBoxFiltering);
		TabPageFiltering.Location = new System.Drawing.Point(4, 22);
		TabPageFiltering.Name = "TabPageFiltering";
		TabPageFiltering.Padding = new System.Windows.Forms.Padding(3);
		TabPageFiltering.Size = new System.Drawing.Size(678, 477);
		TabPageFiltering.TabIndex = 6;
		TabPageFiltering.Text = "Filtering";
		TabPageFiltering.UseVisualStyleBackColor = true;
		//GroupBoxFiltering
		GroupBoxFiltering.Controls.Add(tableLayoutPanel2);
		GroupBoxFiltering.Dock = System.Windows.Forms.DockStyle.Fill;
		GroupBoxFiltering.Location = new System.Drawing.Point(3, 3);
		GroupBoxFiltering.Name = "GroupBoxFiltering";
		GroupBoxFiltering.Size = new System.Drawing.Size(672, 471);
		GroupBoxFiltering.TabIndex = 4;
		GroupBoxFiltering.TabStop = false;
		GroupBoxFiltering.Text = "Configure Filtering of elements";
		//tableLayoutPanel2
		tableLayoutPanel2.AutoSize = true;
		tableLayoutPanel2.ColumnCount = 2;
		tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		tableLayoutPanel2.Controls.Add(simpleFilteringView1, 0, 0);
		tableLayoutPanel2.Controls.Add(simpleFilteringView2, 0, 2);
		tableLayoutPanel2.Controls.Add(simpleFilteringView3, 0, 4);
		tableLayoutPanel2.Controls.Add(labelBracketStart, 0, 1);
		tableLayoutPanel2.Controls.Add(labelBrackedEnd, 0, 5);
		tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
		tableLayoutPanel2.Location = new System.Drawing.Point(3, 16);
		tableLayoutPanel2.Name = "tableLayoutPanel2";
		tableLayoutPanel2.RowCount = 6;
		tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
		tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
		tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
		tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
		tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
		tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
		tableLayoutPanel2.Size = new System.Drawing.Size(666, 452);
		tableLayoutPanel2.TabIndex = 4;
		//simpleFilteringView1
		simpleFilteringView1.AutoSize = true;
		simpleFilteringView1.Location = new System.Drawing.Point(3, 3);
		simpleFilteringView1.Name = "simpleFilteringView1";
		simpleFilteringView1.Size = new System.Drawing.Size(235, 128);
		simpleFilteringView1.TabIndex = 0;
		//simpleFilteringView2
		simpleFilteringView2.AutoSize = true;
		simpleFilteringView2.Location = new System.Drawing.Point(3, 154);
		simpleFilteringView2.Name = "simpleFilteringView2";
		simpleFilteringView2.Size = new System.Drawing.Size(235, 128);
		simpleFilteringView2.TabIndex = 1;
		//simpleFilteringView3
		simpleFilteringView3.AutoSize = true;
		simpleFilteringView3.Location = new System.Drawing.Point(3, 288);
		simpleFilteringView3.Name = "simpleFilteringView3";
		simpleFilteringView3.Size = new System.Drawing.Size(235, 128);
		simpleFilteringView3.TabIndex = 2;
		//labelBracketStart
		labelBracketStart.Anchor = System.Windows.Forms.AnchorStyles.Left;
		labelBracketStart.AutoSize = true;
		labelBracketStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Bold);
		labelBracketStart.Location = new System.Drawing.Point(3, 134);
		labelBracketStart.Name = "labelBracketStart";
		labelBracketStart.Size = new System.Drawing.Size(14, 17);
		labelBracketStart.TabIndex = 3;
		labelBracketStart.Text = "(";
		labelBracketStart.Visible = true;
		//labelBrackedEnd
		labelBrackedEnd.AutoSize = true;
		labelBrackedEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Bold);
		labelBrackedEnd.Location = new System.Drawing.Point(3, 419);
		labelBrackedEnd.Name = "labelBrackedEnd";
		labelBrackedEnd.Size = new System.Drawing.Size(14, 17);
		labelBrackedEnd.TabIndex = 3;
		labelBrackedEnd.Text = ")";
		labelBrackedEnd.Visible = true;
		//TabPageNumbering
		TabPageNumbering.Controls.Add(GroupBoxNumbering);
		TabPageNumbering.Location = new System.Drawing.Point(4, 22);
		TabPageNumbering.Name = "TabPageNumbering";
		TabPageNumbering.Padding = new System.Windows.Forms.Padding(3);
		TabPageNumbering.Size = new System.Drawing.Size(678, 477);
		TabPageNumbering.TabIndex = 1;
		TabPageNumbering.Text = "Numbering";
		TabPageNumbering.UseVisualStyleBackColor = true;
		//GroupBoxNumbering
		GroupBoxNumbering.Controls.Add(TableLayoutPanel5);
		GroupBoxNumbering.Dock = System.Windows.Forms.DockStyle.Fill;
		GroupBoxNumbering.Location = new System.Drawing.Point(3, 3);
		GroupBoxNumbering.Name = "GroupBoxNumbering";
		GroupBoxNumbering.Size = new System.Drawing.Size(672, 471);
		GroupBoxNumbering.TabIndex = 4;
		GroupBoxNumbering.TabStop = false;
		GroupBoxNumbering.Text = "Configure Numbering";
		//TableLayoutPanel5
		TableLayoutPanel5.ColumnCount = 1;
		TableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanel5.Controls.Add(CheckBoxDoNotNumberTheOnlyItemInGroup, 0, 2);
		TableLayoutPanel5.Controls.Add(LabelDescNumbering, 0, 0);
		TableLayoutPanel5.Controls.Add(SmParameterCollectorNumberBy, 0, 1);
		TableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
		TableLayoutPanel5.Location = new System.Drawing.Point(3, 16);
		TableLayoutPanel5.Name = "TableLayoutPanel5";
		TableLayoutPanel5.RowCount = 3;
		TableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40.0f));
		TableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
		TableLayoutPanel5.Size = new System.Drawing.Size(666, 452);
		TableLayoutPanel5.TabIndex = 3;
		//CheckBoxDoNotNumberTheOnlyItemInGroup
		CheckBoxDoNotNumberTheOnlyItemInGroup.AutoSize = true;
		CheckBoxDoNotNumberTheOnlyItemInGroup.Location = new System.Drawing.Point(3, 432);
		CheckBoxDoNotNumberTheOnlyItemInGroup.Name = "CheckBoxDoNotNumberTheOnlyItemInGroup";
		CheckBoxDoNotNumberTheOnlyItemInGroup.Size = new System.Drawing.Size(210, 17);
		CheckBoxDoNotNumberTheOnlyItemInGroup.TabIndex = 5;
		CheckBoxDoNotNumberTheOnlyItemInGroup.Text = "Do not number if only one item in group";
		CheckBoxDoNotNumberTheOnlyItemInGroup.UseVisualStyleBackColor = true;
		//LabelDescNumbering
		LabelDescNumbering.AutoSize = true;
		LabelDescNumbering.Location = new System.Drawing.Point(3, 0);
		LabelDescNumbering.Name = "LabelDescNumbering";
		LabelDescNumbering.Size = new System.Drawing.Size(194, 13);
		LabelDescNumbering.TabIndex = 1;
		LabelDescNumbering.Text = "Select parameters to use for numbering.";
		//SmParameterCollectorNumberBy
		SmParameterCollectorNumberBy.Dock = System.Windows.Forms.DockStyle.Fill;
		SmParameterCollectorNumberBy.Location = new System.Drawing.Point(3, 43);
		SmParameterCollectorNumberBy.Name = "SmParameterCollectorNumberBy";
		SmParameterCollectorNumberBy.Size = new System.Drawing.Size(660, 329);
		SmParameterCollectorNumberBy.Sorted = true;
		SmParameterCollectorNumberBy.TabIndex = 2;
		//TabPageSubNumbering
		TabPageSubNumbering.Controls.Add(GroupBoxSubNumbering);
		TabPageSubNumbering.Location = new System.Drawing.Point(4, 22);
		TabPageSubNumbering.Name = "TabPageSubNumbering";
		TabPageSubNumbering.Padding = new System.Windows.Forms.Padding(3);
		TabPageSubNumbering.Size = new System.Drawing.Size(678, 477);
		TabPageSubNumbering.TabIndex = 2;
		TabPageSubNumbering.Text = "SubNumbering";
		TabPageSubNumbering.UseVisualStyleBackColor = true;
		//GroupBoxSubNumbering
		GroupBoxSubNumbering.Controls.Add(TableLayoutPanel3);
		GroupBoxSubNumbering.Dock = System.Windows.Forms.DockStyle.Fill;
		GroupBoxSubNumbering.Location = new System.Drawing.Point(3, 3);
		GroupBoxSubNumbering.Name = "GroupBoxSubNumbering";
		GroupBoxSubNumbering.Size = new System.Drawing.Size(672, 471);
		GroupBoxSubNumbering.TabIndex = 5;
		GroupBoxSubNumbering.TabStop = false;
		GroupBoxSubNumbering.Text = "Configure SubNumbering";
		//TableLayoutPanel3
		TableLayoutPanel3.ColumnCount = 1;
		TableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanel3.Controls.Add(LabelDescSubNumbering, 0, 0);
		TableLayoutPanel3.Controls.Add(SmParameterCollectorSubNumberBy, 0, 1);
		TableLayoutPanel3.Controls.Add(CheckBoxDoNotSubNumberTheOnlyItemInGroup, 0, 2);
		TableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
		TableLayoutPanel3.Location = new System.Drawing.Point(3, 16);
		TableLayoutPanel3.Name = "TableLayoutPanel3";
		TableLayoutPanel3.RowCount = 3;
		TableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40.0f));
		TableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
		TableLayoutPanel3.Size = new System.Drawing.Size(666, 452);
		TableLayoutPanel3.TabIndex = 4;
		//LabelDescSubNumbering
		LabelDescSubNumbering.AutoSize = true;
		LabelDescSubNumbering.Location = new System.Drawing.Point(3, 0);
		LabelDescSubNumbering.Name = "LabelDescSubNumbering";
		LabelDescSubNumbering.Size = new System.Drawing.Size(211, 13);
		LabelDescSubNumbering.TabIndex = 1;
		LabelDescSubNumbering.Text = "Select parameters to use for subnumbering.";
		//SmParameterCollectorSubNumberBy
		SmParameterCollectorSubNumberBy.Dock = System.Windows.Forms.DockStyle.Fill;
		SmParameterCollectorSubNumberBy.Location = new System.Drawing.Point(3, 43);
		SmParameterCollectorSubNumberBy.Name = "SmParameterCollectorSubNumberBy";
		SmParameterCollectorSubNumberBy.Size = new System.Drawing.Size(660, 329);
		SmParameterCollectorSubNumberBy.Sorted = true;
		SmParameterCollectorSubNumberBy.TabIndex = 3;
		//CheckBoxDoNotSubNumberTheOnlyItemInGroup
		CheckBoxDoNotSubNumberTheOnlyItemInGroup.AutoSize = true;
		CheckBoxDoNotSubNumberTheOnlyItemInGroup.Location = new System.Drawing.Point(3, 432);
		CheckBoxDoNotSubNumberTheOnlyItemInGroup.Name = "CheckBoxDoNotSubNumberTheOnlyItemInGroup";
		CheckBoxDoNotSubNumberTheOnlyItemInGroup.Size = new System.Drawing.Size(227, 17);
		CheckBoxDoNotSubNumberTheOnlyItemInGroup.TabIndex = 4;
		CheckBoxDoNotSubNumberTheOnlyItemInGroup.Text = "Do not subnumber if only one item in group";
		CheckBoxDoNotSubNumberTheOnlyItemInGroup.UseVisualStyleBackColor = true;
		//TabPageSorting
		TabPageSorting.Controls.Add(GroupBoxSorting);
		TabPageSorting.Location = new System.Drawing.Point(4, 22);
		TabPageSorting.Name = "TabPageSorting";
		TabPageSorting.Padding = new System.Windows.Forms.Padding(3);
		TabPageSorting.Size = new System.Drawing.Size(678, 477);
		TabPageSorting.TabIndex = 3;
		TabPageSorting.Text = "Sorting";
		TabPageSorting.UseVisualStyleBackColor = true;
		//GroupBoxSorting
		GroupBoxSorting.Controls.Add(TableLayoutPanel8);
		GroupBoxSorting.Dock = System.Windows.Forms.DockStyle.Fill;
		GroupBoxSorting.Location = new System.Drawing.Point(3, 3);
		GroupBoxSorting.Name = "GroupBoxSorting";
		GroupBoxSorting.Size = new System.Drawing.Size(672, 471);
		GroupBoxSorting.TabIndex = 6;
		GroupBoxSorting.TabStop = false;
		GroupBoxSorting.Text = "Configure Sorting";
		//TableLayoutPanel8
		TableLayoutPanel8.ColumnCount = 1;
		TableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanel8.Controls.Add(SmParameterCollectorSortBy, 0, 1);
		TableLayoutPanel8.Controls.Add(tableLayoutPanelSortType, 0, 0);
		TableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
		TableLayoutPanel8.Location = new System.Drawing.Point(3, 16);
		TableLayoutPanel8.Name = "TableLayoutPanel8";
		TableLayoutPanel8.RowCount = 2;
		TableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40.0f));
		TableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20.0f));
		TableLayoutPanel8.Size = new System.Drawing.Size(666, 452);
		TableLayoutPanel8.TabIndex = 4;
		//SmParameterCollectorSortBy
		SmParameterCollectorSortBy.Dock = System.Windows.Forms.DockStyle.Fill;
		SmParameterCollectorSortBy.Location = new System.Drawing.Point(3, 43);
		SmParameterCollectorSortBy.Name = "SmParameterCollectorSortBy";
		SmParameterCollectorSortBy.Size = new System.Drawing.Size(660, 352);
		SmParameterCollectorSortBy.TabIndex = 3;
		//tableLayoutPanelSortType
		tableLayoutPanelSortType.AutoSize = true;
		tableLayoutPanelSortType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		tableLayoutPanelSortType.ColumnCount = 4;
		tableLayoutPanelSortType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		tableLayoutPanelSortType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		tableLayoutPanelSortType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		tableLayoutPanelSortType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		tableLayoutPanelSortType.Controls.Add(radioButtonAscending, 2, 0);
		tableLayoutPanelSortType.Controls.Add(LabelDescSorting, 0, 0);
		tableLayoutPanelSortType.Controls.Add(radioButtonDescending, 3, 0);
		tableLayoutPanelSortType.Controls.Add(labelSortBy, 1, 0);
		tableLayoutPanelSortType.Location = new System.Drawing.Point(0, 0);
		tableLayoutPanelSortType.Margin = new System.Windows.Forms.Padding(0);
		tableLayoutPanelSortType.Name = "tableLayoutPanelSortType";
		tableLayoutPanelSortType.RowCount = 1;
		tableLayoutPanelSortType.RowStyles.Add(new System.Windows.Forms.RowStyle());
		tableLayoutPanelSortType.Size = new System.Drawing.Size(522, 17);
		tableLayoutPanelSortType.TabIndex = 4;
		//radioButtonAscending
		radioButtonAscending.Anchor = System.Windows.Forms.AnchorStyles.Left;
		radioButtonAscending.AutoSize = true;
		radioButtonAscending.Checked = true;
		radioButtonAscending.Location = new System.Drawing.Point(365, 0);
		radioButtonAscending.Margin = new System.Windows.Forms.Padding(0);
		radioButtonAscending.Name = "radioButtonAscending";
		radioButtonAscending.Size = new System.Drawing.Size(75, 17);
		radioButtonAscending.TabIndex = 0;
		radioButtonAscending.TabStop = true;
		radioButtonAscending.Text = "Ascending";
		radioButtonAscending.UseVisualStyleBackColor = true;
		//LabelDescSorting
		LabelDescSorting.Anchor = System.Windows.Forms.AnchorStyles.Left;
		LabelDescSorting.AutoSize = true;
		LabelDescSorting.Location = new System.Drawing.Point(0, 2);
		LabelDescSorting.Margin = new System.Windows.Forms.Padding(0);
		LabelDescSorting.Name = "LabelDescSorting";
		LabelDescSorting.Size = new System.Drawing.Size(306, 13);
		LabelDescSorting.TabIndex = 1;
		LabelDescSorting.Text = "Select parameters to use for sorting elements before numbering.";
		LabelDescSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		//radioButtonDescending
		radioButtonDescending.Anchor = System.Windows.Forms.AnchorStyles.Left;
		radioButtonDescending.AutoSize = true;
		radioButtonDescending.Location = new System.Drawing.Point(440, 0);
		radioButtonDescending.Margin = new System.Windows.Forms.Padding(0);
		radioButtonDescending.Name = "radioButtonDescending";
		radioButtonDescending.Size = new System.Drawing.Size(82, 17);
		radioButtonDescending.TabIndex = 1;
		radioButtonDescending.Text = "Descending";
		radioButtonDescending.UseVisualStyleBackColor = true;
		//labelSortBy
		labelSortBy.Anchor = System.Windows.Forms.AnchorStyles.Left;
		labelSortBy.AutoSize = true;
		labelSortBy.Location = new System.Drawing.Point(306, 2);
		labelSortBy.Margin = new System.Windows.Forms.Padding(0);
		labelSortBy.Name = "labelSortBy";
		labelSortBy.Size = new System.Drawing.Size(59, 13);
		labelSortBy.TabIndex = 1;
		labelSortBy.Text = "Sort order :";
		labelSortBy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		//TabPageMarks
		TabPageMarks.Controls.Add(GroupBoxMarks);
		TabPageMarks.Location = new System.Drawing.Point(4, 22);
		TabPageMarks.Name = "TabPageMarks";
		TabPageMarks.Padding = new System.Windows.Forms.Padding(3);
		TabPageMarks.Size = new System.Drawing.Size(678, 477);
		TabPageMarks.TabIndex = 4;
		TabPageMarks.Text = "Marks";
		TabPageMarks.UseVisualStyleBackColor = true;
		//TabPageWallMarks
		TabPageWallMarks.Controls.Add(GroupBoxWallMarks);
		TabPageWallMarks.Location = new System.Drawing.Point(4, 22);
		TabPageWallMarks.Name = "TabPageWallMarks";
		TabPageWallMarks.Padding = new System.Windows.Forms.Padding(3);
		TabPageWallMarks.Size = new System.Drawing.Size(678, 477);
		TabPageWallMarks.TabIndex = 4;
		TabPageWallMarks.Text = "Marks";
		TabPageWallMarks.UseVisualStyleBackColor = true;
		//GroupBoxMarks
		GroupBoxMarks.Controls.Add(TableLayoutPanelStructuralMarks);
		GroupBoxMarks.Dock = System.Windows.Forms.DockStyle.Fill;
		GroupBoxMarks.Location = new System.Drawing.Point(3, 3);
		GroupBoxMarks.Name = "GroupBoxMarks";
		GroupBoxMarks.Size = new System.Drawing.Size(672, 471);
		GroupBoxMarks.TabIndex = 7;
		GroupBoxMarks.TabStop = false;
		GroupBoxMarks.Text = "Configure Marks";
		//GroupBoxWallMarks
		GroupBoxWallMarks.Controls.Add(TableLayoutPanelWallMarks);
		GroupBoxWallMarks.Dock = System.Windows.Forms.DockStyle.Fill;
		GroupBoxWallMarks.Location = new System.Drawing.Point(3, 3);
		GroupBoxWallMarks.Name = "GroupBoxWallMarks";
		GroupBoxWallMarks.Size = new System.Drawing.Size(672, 471);
		GroupBoxWallMarks.TabIndex = 7;
		GroupBoxWallMarks.TabStop = false;
		GroupBoxWallMarks.Text = "Configure Marks";
		//TableLayoutPanelStructuralMarks
		TableLayoutPanelStructuralMarks.ColumnCount = 1;
		TableLayoutPanelStructuralMarks.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanelStructuralMarks.Controls.Add(LabelDescMarks, 0, 0);
		TableLayoutPanelStructuralMarks.Controls.Add(SmEnumsConfiguratorMarks, 0, 1);
		TableLayoutPanelStructuralMarks.Dock = System.Windows.Forms.DockStyle.Fill;
		TableLayoutPanelStructuralMarks.Location = new System.Drawing.Point(3, 16);
		TableLayoutPanelStructuralMarks.Name = "TableLayoutPanelStructuralMarks";
		TableLayoutPanelStructuralMarks.RowCount = 2;
		TableLayoutPanelStructuralMarks.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40.0f));
		TableLayoutPanelStructuralMarks.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanelStructuralMarks.Size = new System.Drawing.Size(666, 452);
		TableLayoutPanelStructuralMarks.TabIndex = 3;
		//TableLayoutPanelWallMarks
		TableLayoutPanelWallMarks.ColumnCount = 1;
		TableLayoutPanelWallMarks.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanelWallMarks.Controls.Add(LabelDescMarks, 0, 0);
		TableLayoutPanelWallMarks.Controls.Add(SmWallEnumsConfiguratorMarks, 0, 1);
		TableLayoutPanelWallMarks.Dock = System.Windows.Forms.DockStyle.Fill;
		TableLayoutPanelWallMarks.Location = new System.Drawing.Point(3, 16);
		TableLayoutPanelWallMarks.Name = "TableLayoutPanelStructuralMarks";
		TableLayoutPanelWallMarks.RowCount = 2;
		TableLayoutPanelWallMarks.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40.0f));
		TableLayoutPanelWallMarks.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanelWallMarks.Size = new System.Drawing.Size(666, 452);
		TableLayoutPanelWallMarks.TabIndex = 3;
		//LabelDescMarks
		LabelDescMarks.AutoSize = true;
		LabelDescMarks.Location = new System.Drawing.Point(3, 0);
		LabelDescMarks.Name = "LabelDescMarks";
		LabelDescMarks.Size = new System.Drawing.Size(237, 13);
		LabelDescMarks.TabIndex = 1;
		LabelDescMarks.Text = "Fill marks to be used for configurable parameters.";
		//SmEnumsConfiguratorMarks
		SmEnumsConfiguratorMarks.Dock = System.Windows.Forms.DockStyle.Fill;
		SmEnumsConfiguratorMarks.Location = new System.Drawing.Point(3, 43);
		SmEnumsConfiguratorMarks.Name = "SmEnumsConfiguratorMarks";
		SmEnumsConfiguratorMarks.NonCompactNumbering = false;
		SmEnumsConfiguratorMarks.Size = new System.Drawing.Size(660, 352);
		SmEnumsConfiguratorMarks.TabIndex = 2;
		//SmWallEnumsConfiguratorMarks
		SmWallEnumsConfiguratorMarks.Dock = System.Windows.Forms.DockStyle.Fill;
		SmWallEnumsConfiguratorMarks.Location = new System.Drawing.Point(3, 43);
		SmWallEnumsConfiguratorMarks.Name = "SmWallEnumsConfiguratorMarks";
		SmWallEnumsConfiguratorMarks.NonCompactNumbering = false;
		SmWallEnumsConfiguratorMarks.Size = new System.Drawing.Size(660, 352);
		SmWallEnumsConfiguratorMarks.TabIndex = 2;
		//TabPageSortMark
		TabPageSortMark.Controls.Add(GroupBoxSortMark);
		TabPageSortMark.Location = new System.Drawing.Point(4, 22);
		TabPageSortMark.Name = "TabPageSortMark";
		TabPageSortMark.Padding = new System.Windows.Forms.Padding(3);
		TabPageSortMark.Size = new System.Drawing.Size(678, 477);
		TabPageSortMark.TabIndex = 5;
		TabPageSortMark.Text = "Sort Mark";
		TabPageSortMark.UseVisualStyleBackColor = true;
		//GroupBoxSortMark
		GroupBoxSortMark.Controls.Add(TableLayoutPanel10);
		GroupBoxSortMark.Dock = System.Windows.Forms.DockStyle.Fill;
		GroupBoxSortMark.Location = new System.Drawing.Point(3, 3);
		GroupBoxSortMark.Name = "GroupBoxSortMark";
		GroupBoxSortMark.Size = new System.Drawing.Size(672, 471);
		GroupBoxSortMark.TabIndex = 8;
		GroupBoxSortMark.TabStop = false;
		GroupBoxSortMark.Text = "Configure Sort Mark";
		//TableLayoutPanel10
		TableLayoutPanel10.ColumnCount = 1;
		TableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanel10.Controls.Add(LabelDescSortMark, 0, 0);
		TableLayoutPanel10.Controls.Add(SmMarkConfiguratorSortMark, 0, 1);
		TableLayoutPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
		TableLayoutPanel10.Location = new System.Drawing.Point(3, 16);
		TableLayoutPanel10.Name = "TableLayoutPanel10";
		TableLayoutPanel10.RowCount = 2;
		TableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40.0f));
		TableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		TableLayoutPanel10.Size = new System.Drawing.Size(1066, 452);
		TableLayoutPanel10.TabIndex = 22;
		//LabelDescSortMark
		LabelDescSortMark.AutoSize = true;
		LabelDescSortMark.Location = new System.Drawing.Point(3, 0);
		LabelDescSortMark.Name = "LabelDescSortMark";
		LabelDescSortMark.Size = new System.Drawing.Size(111, 13);
		LabelDescSortMark.TabIndex = 1;
		LabelDescSortMark.Text = "Build Sort Mark value.";
		//SmMarkConfiguratorSortMark
		SmMarkConfiguratorSortMark.Dock = System.Windows.Forms.DockStyle.Fill;
		SmMarkConfiguratorSortMark.Location = new System.Drawing.Point(3, 43);
		SmMarkConfiguratorSortMark.Name = "SmMarkConfiguratorSortMark";
		SmMarkConfiguratorSortMark.Size = new System.Drawing.Size(660, 352);
		SmMarkConfiguratorSortMark.TabIndex = 2;
		//Label8
		Label8.AutoSize = true;
		Label8.Location = new System.Drawing.Point(6, 16);
		Label8.Name = "Label8";
		Label8.Size = new System.Drawing.Size(194, 13);
		Label8.TabIndex = 1;
		Label8.Text = "Select parameters to use for numbering.";
		//tlpMain
		tlpMain.ColumnCount = 1;
		tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		tlpMain.Controls.Add(TableLayoutPanel1, 0, 3);
		tlpMain.Controls.Add(TabControl1, 0, 2);
		tlpMain.Controls.Add(Panel1, 0, 1);
		tlpMain.Controls.Add(groupBoxConfigurations, 0, 0);
		tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
		tlpMain.Location = new System.Drawing.Point(0, 0);
		tlpMain.Name = "tlpMain";
		tlpMain.RowCount = 4;
		tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
		tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
		tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
		tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
		tlpMain.Size = new System.Drawing.Size(692, 661);
		tlpMain.TabIndex = 26;
		//Panel1
		Panel1.AutoSize = true;
		Panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		Panel1.Controls.Add(TableLayoutPanel4);
		Panel1.Location = new System.Drawing.Point(3, 52);
		Panel1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
		Panel1.Name = "Panel1";
		Panel1.Size = new System.Drawing.Size(663, 29);
		Panel1.TabIndex = 26;
		//TableLayoutPanel4
		TableLayoutPanel4.AutoSize = true;
		TableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		TableLayoutPanel4.ColumnCount = 8;
		TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20.0f));
		TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20.0f));
		TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		TableLayoutPanel4.Controls.Add(LabelCategory, 0, 0);
		TableLayoutPanel4.Controls.Add(LabelSortMarkCategory, 1, 0);
		TableLayoutPanel4.Controls.Add(LabelParameter, 3, 0);
		TableLayoutPanel4.Controls.Add(ButtonSortMarkParameter, 4, 0);
		TableLayoutPanel4.Controls.Add(LabelElements, 6, 0);
		TableLayoutPanel4.Controls.Add(LabelSortMarkElements, 7, 0);
		TableLayoutPanel4.Location = new System.Drawing.Point(3, 3);
		TableLayoutPanel4.Name = "TableLayoutPanel4";
		TableLayoutPanel4.RowCount = 1;
		TableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
		TableLayoutPanel4.Size = new System.Drawing.Size(657, 23);
		TableLayoutPanel4.TabIndex = 0;
		//LabelCategory
		LabelCategory.Anchor = System.Windows.Forms.AnchorStyles.Left;
		LabelCategory.AutoSize = true;
		LabelCategory.Location = new System.Drawing.Point(3, 5);
		LabelCategory.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
		LabelCategory.Name = "LabelCategory";
		LabelCategory.Size = new System.Drawing.Size(52, 13);
		LabelCategory.TabIndex = 1;
		LabelCategory.Text = "Category:";
		//LabelSortMarkCategory
		LabelSortMarkCategory.Anchor = System.Windows.Forms.AnchorStyles.Left;
		LabelSortMarkCategory.AutoSize = true;
		LabelSortMarkCategory.Location = new System.Drawing.Point(55, 5);
		LabelSortMarkCategory.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
		LabelSortMarkCategory.Name = "LabelSortMarkCategory";
		LabelSortMarkCategory.Size = new System.Drawing.Size(118, 13);
		LabelSortMarkCategory.TabIndex = 3;
		LabelSortMarkCategory.Text = "LabelSortMarkCategory";
		//LabelParameter
		LabelParameter.Anchor = System.Windows.Forms.AnchorStyles.Left;
		LabelParameter.AutoSize = true;
		LabelParameter.Location = new System.Drawing.Point(199, 5);
		LabelParameter.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
		LabelParameter.Name = "LabelParameter";
		LabelParameter.Size = new System.Drawing.Size(97, 13);
		LabelParameter.TabIndex = 2;
		LabelParameter.Text = "Write to parameter:";
		//ButtonSortMarkParameter
		ButtonSortMarkParameter.AutoSize = true;
		ButtonSortMarkParameter.Location = new System.Drawing.Point(296, 0);
		ButtonSortMarkParameter.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
		ButtonSortMarkParameter.MinimumSize = new System.Drawing.Size(80, 23);
		ButtonSortMarkParameter.Name = "ButtonSortMarkParameter";
		ButtonSortMarkParameter.Size = new System.Drawing.Size(134, 23);
		ButtonSortMarkParameter.TabIndex = 4;
		ButtonSortMarkParameter.Text = "LabelSortMarkParameter";
		//LabelElements
		LabelElements.Anchor = System.Windows.Forms.AnchorStyles.Left;
		LabelElements.AutoSize = true;
		LabelElements.Location = new System.Drawing.Point(456, 5);
		LabelElements.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
		LabelElements.Name = "LabelElements";
		LabelElements.Size = new System.Drawing.Size(79, 13);
		LabelElements.TabIndex = 0;
		LabelElements.Text = "Mark elements:";
		//LabelSortMarkElements
		LabelSortMarkElements.Anchor = System.Windows.Forms.AnchorStyles.Left;
		LabelSortMarkElements.AutoSize = true;
		LabelSortMarkElements.Location = new System.Drawing.Point(535, 5);
		LabelSortMarkElements.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
		LabelSortMarkElements.Name = "LabelSortMarkElements";
		LabelSortMarkElements.Size = new System.Drawing.Size(119, 13);
		LabelSortMarkElements.TabIndex = 5;
		LabelSortMarkElements.Text = "LabelSortMarkElements";
		//groupBoxConfigurations
		groupBoxConfigurations.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		groupBoxConfigurations.Controls.Add(smConfigurationControl1);
		groupBoxConfigurations.Dock = System.Windows.Forms.DockStyle.Fill;
		groupBoxConfigurations.Location = new System.Drawing.Point(3, 3);
		groupBoxConfigurations.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
		groupBoxConfigurations.Name = "groupBoxConfigurations";
		groupBoxConfigurations.Size = new System.Drawing.Size(686, 46);
		groupBoxConfigurations.TabIndex = 28;
		groupBoxConfigurations.TabStop = false;
		groupBoxConfigurations.Text = "Configurations";
		//smConfigurationControl1
		smConfigurationControl1.AutoSize = true;
		smConfigurationControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		smConfigurationControl1.Location = new System.Drawing.Point(7, 13);
		smConfigurationControl1.Margin = new System.Windows.Forms.Padding(0);
		smConfigurationControl1.Name = "smConfigurationControl1";
		smConfigurationControl1.Size = new System.Drawing.Size(616, 27);
		smConfigurationControl1.TabIndex = 27;
		//MyListBoxCollector1
		MyListBoxCollector1.Location = new System.Drawing.Point(6, 70);
		MyListBoxCollector1.Name = "MyListBoxCollector1";
		MyListBoxCollector1.Size = new System.Drawing.Size(618, 258);
		MyListBoxCollector1.TabIndex = 2;
		//checkBoxExcludeVoids
		checkBoxExcludeVoids.Anchor = System.Windows.Forms.AnchorStyles.Left;
		checkBoxExcludeVoids.AutoSize = true;
		checkBoxExcludeVoids.Location = new System.Drawing.Point(3, 26);
		checkBoxExcludeVoids.Name = "checkBoxExcludeVoids";
		checkBoxExcludeVoids.Size = new System.Drawing.Size(134, 17);
		checkBoxExcludeVoids.TabIndex = 2;
		checkBoxExcludeVoids.Text = "Exclude Void Elements";
		checkBoxExcludeVoids.UseVisualStyleBackColor = true;
		//CheckBoxKeepMarkValue
		CheckBoxKeepMarkValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
		CheckBoxKeepMarkValue.AutoSize = true;
		CheckBoxKeepMarkValue.Location = new System.Drawing.Point(3, 26);
		CheckBoxKeepMarkValue.Name = "CheckBoxKeepMarkValue";
		CheckBoxKeepMarkValue.Size = new System.Drawing.Size(134, 17);
		CheckBoxKeepMarkValue.TabIndex = 3;
		CheckBoxKeepMarkValue.Text = "Do not override calculated Sort Mark value";
		CheckBoxKeepMarkValue.UseVisualStyleBackColor = true;
		//CheckBoxClearSortingDataForElements
		CheckBoxClearSortingDataForElements.Anchor = System.Windows.Forms.AnchorStyles.Left;
		CheckBoxClearSortingDataForElements.AutoSize = true;
		CheckBoxClearSortingDataForElements.Location = new System.Drawing.Point(3, 26);
		CheckBoxClearSortingDataForElements.Name = "CheckBoxClearSortingDataForElements";
		CheckBoxClearSortingDataForElements.Size = new System.Drawing.Size(134, 17);
		CheckBoxClearSortingDataForElements.TabIndex = 3;
		CheckBoxClearSortingDataForElements.Text = "Clear Previous Sorting Data from Elements";
		CheckBoxClearSortingDataForElements.UseVisualStyleBackColor = true;
		CheckBoxClearSortingDataForElements.Visible = false;
		//FormSortMark
		AcceptButton = ButtonOK;
		AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		CancelButton = ButtonCancel;
		ClientSize = new System.Drawing.Size(1092, 661);
		Controls.Add(tlpMain);
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "FormSortMark";
		ShowIcon = false;
		StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = "Sort and Mark Elements";
		FormClosed += new System.Windows.Forms.FormClosedEventHandler(FormSortAndMark_FormClosed);
		Load += new EventHandler(FormSortAndMark_Load);
		HelpRequested += new System.Windows.Forms.HelpEventHandler(OpenHelp);
		TableLayoutPanel1.ResumeLayout(false);
		TableLayoutPanel1.PerformLayout();
		TabControl1.ResumeLayout(false);
		TabPageGrouping.ResumeLayout(false);
		GroupBoxGrouping.ResumeLayout(false);
		TableLayoutPanel7.ResumeLayout(false);
		TableLayoutPanel7.PerformLayout();
		TabPageFiltering.ResumeLayout(false);
		GroupBoxFiltering.ResumeLayout(false);
		GroupBoxFiltering.PerformLayout();
		tableLayoutPanel2.ResumeLayout(false);
		tableLayoutPanel2.PerformLayout();
		TabPageNumbering.ResumeLayout(false);
		GroupBoxNumbering.ResumeLayout(false);
		TableLayoutPanel5.ResumeLayout(false);
		TableLayoutPanel5.PerformLayout();
		TabPageSubNumbering.ResumeLayout(false);
		GroupBoxSubNumbering.ResumeLayout(false);
		TableLayoutPanel3.ResumeLayout(false);
		TableLayoutPanel3.PerformLayout();
		TabPageSorting.ResumeLayout(false);
		GroupBoxSorting.ResumeLayout(false);
		TableLayoutPanel8.ResumeLayout(false);
		TableLayoutPanel8.PerformLayout();
		tableLayoutPanelSortType.ResumeLayout(false);
		tableLayoutPanelSortType.PerformLayout();
		TabPageMarks.ResumeLayout(false);
		TabPageWallMarks.ResumeLayout(false);
		GroupBoxMarks.ResumeLayout(false);
		GroupBoxWallMarks.ResumeLayout(false);
		TableLayoutPanelStructuralMarks.ResumeLayout(false);
		TableLayoutPanelStructuralMarks.PerformLayout();
		TableLayoutPanelWallMarks.ResumeLayout(false);
		TableLayoutPanelWallMarks.PerformLayout();
		TabPageSortMark.ResumeLayout(false);
		GroupBoxSortMark.ResumeLayout(false);
		TableLayoutPanel10.ResumeLayout(false);
		TableLayoutPanel10.PerformLayout();
		tlpMain.ResumeLayout(false);
		tlpMain.PerformLayout();
		Panel1.ResumeLayout(false);
		Panel1.PerformLayout();
		TableLayoutPanel4.ResumeLayout(false);
		TableLayoutPanel4.PerformLayout();
		groupBoxConfigurations.ResumeLayout(false);
		groupBoxConfigurations.PerformLayout();
		this.ResumeLayout(false);
	}

	public System.Windows.Forms.TabControl TabControl1;

	internal System.Windows.Forms.TabPage TabPageGrouping;
	public System.Windows.Forms.TabPage TabPageNumbering;
	internal System.Windows.Forms.Label LabelDescGrouping;
	public System.Windows.Forms.TabPage TabPageSubNumbering;

	internal System.Windows.Forms.TabPage TabPageMarks;
	internal System.Windows.Forms.TabPage TabPageWallMarks;

	public System.Windows.Forms.TabPage TabPageSorting;
	internal System.Windows.Forms.TabPage TabPageSortMark;
	internal System.Windows.Forms.GroupBox GroupBoxGrouping;

	internal System.Windows.Forms.GroupBox GroupBoxNumbering;
	internal System.Windows.Forms.Label LabelDescNumbering;
	internal System.Windows.Forms.GroupBox GroupBoxSubNumbering;

	internal System.Windows.Forms.Label LabelDescSubNumbering;
	internal System.Windows.Forms.Label Label8;
	internal BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses.MyListBoxCollector MyListBoxCollector1;

	internal System.Windows.Forms.GroupBox GroupBoxSorting;
	internal System.Windows.Forms.Label LabelDescSorting;
	internal System.Windows.Forms.GroupBox GroupBoxMarks;
	internal System.Windows.Forms.GroupBox GroupBoxWallMarks;

	internal System.Windows.Forms.Label LabelDescMarks;
	internal System.Windows.Forms.GroupBox GroupBoxSortMark;
	internal System.Windows.Forms.Label LabelDescSortMark;
	internal BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMParameterCollector SmParameterCollectorNumberBy;

	internal BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMParameterCollector SmParameterCollectorGroupBy;
	internal BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMParameterCollector SmParameterCollectorSubNumberBy;
	public BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMParameterCollector SmParameterCollectorSortBy;
	internal BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMEnumsConfigurator SmEnumsConfiguratorMarks;

	internal BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMWallEnumsConfigurator SmWallEnumsConfiguratorMarks;
	internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel3;
	internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel5;
	internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel7;
	internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel8;

	internal System.Windows.Forms.TableLayoutPanel TableLayoutPanelStructuralMarks;
	internal System.Windows.Forms.TableLayoutPanel TableLayoutPanelWallMarks;
	internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel10;
	internal BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMMarkConfigurator SmMarkConfiguratorSortMark;
	internal System.Windows.Forms.TableLayoutPanel tlpMain;

	internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel4;
	internal System.Windows.Forms.Label LabelCategory;

	internal System.Windows.Forms.Label LabelElements;

	internal System.Windows.Forms.Label LabelParameter;

	internal System.Windows.Forms.Label LabelSortMarkCategory;

	internal System.Windows.Forms.Button ButtonSortMarkParameter;
	internal System.Windows.Forms.Label LabelSortMarkElements;

	internal System.Windows.Forms.Panel Panel1;

	public System.Windows.Forms.CheckBox CheckBoxDoNotSubNumberTheOnlyItemInGroup;

	public System.Windows.Forms.CheckBox CheckBoxDoNotNumberTheOnlyItemInGroup;

	public System.Windows.Forms.CheckBox CheckBoxNonCompact;
	internal BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMConfigurationControl smConfigurationControl1;
	private System.Windows.Forms.GroupBox groupBoxConfigurations;

	private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSortType;
	private System.Windows.Forms.RadioButton radioButtonAscending;
	private System.Windows.Forms.RadioButton radioButtonDescending;
	internal System.Windows.Forms.Label labelSortBy;

	public System.Windows.Forms.CheckBox checkBoxUseProjectUnitRounding;
	internal System.Windows.Forms.Button buttonBack;

	private System.Windows.Forms.TabPage TabPageFiltering;
	internal System.Windows.Forms.GroupBox GroupBoxFiltering;
	internal System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
	private BrinoNo.CommonControls.UI.View.FilteringViewWithNextBooleanOperationSelection simpleFilteringView1;
	private BrinoNo.CommonControls.UI.View.FilteringViewWithNextBooleanOperationSelection simpleFilteringView2;
	private BrinoNo.CommonControls.UI.View.FilteringViewWithNextBooleanOperationSelection simpleFilteringView3;
	private System.Windows.Forms.Label labelBracketStart;
	private System.Windows.Forms.Label labelBrackedEnd;
	public System.Windows.Forms.Button buttonSelectFiltered;
	public System.Windows.Forms.CheckBox checkBoxExcludeVoids;
	public System.Windows.Forms.CheckBox CheckBoxKeepMarkValue;
	public System.Windows.Forms.CheckBox CheckBoxClearSortingDataForElements;
}
