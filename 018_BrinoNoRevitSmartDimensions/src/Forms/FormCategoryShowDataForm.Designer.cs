namespace BrinoNo.Revit.SmartDimensions.Forms
{
    partial class FormCategoryShowDataForm
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgData = new System.Windows.Forms.DataGridView();
            this.TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonInsertDimension = new System.Windows.Forms.Button();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.groupBoxConfiguration = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.dimensionPresetComboBox = new System.Windows.Forms.ComboBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonSaveAs = new System.Windows.Forms.Button();
            this.buttonRename = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxKilnoti = new System.Windows.Forms.CheckBox();
            this.checkBoxOneDimensionLine = new System.Windows.Forms.CheckBox();
            this.groupBoxShowCategories = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxArchitectural = new System.Windows.Forms.CheckBox();
            this.checkBoxStructural = new System.Windows.Forms.CheckBox();
            this.checkBoxMechanical = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgData)).BeginInit();
            this.TableLayoutPanel1.SuspendLayout();
            this.groupBoxConfiguration.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBoxShowCategories.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgData
            // 
            this.dgData.AllowUserToAddRows = false;
            this.dgData.AllowUserToDeleteRows = false;
            this.dgData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgData.Location = new System.Drawing.Point(12, 120);
            this.dgData.Name = "dgData";
            this.dgData.RowHeadersWidth = 51;
            this.dgData.Size = new System.Drawing.Size(660, 330);
            this.dgData.TabIndex = 2;
            this.dgData.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgData_CellBeginEdit);
            this.dgData.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgData_CellEndEdit);
            this.dgData.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgData_CellMouseDown);
            this.dgData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgData_CellValueReallyChanged);
            this.dgData.CurrentCellChanged += new System.EventHandler(this.dgData_CurrentCellChanged);
            this.dgData.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgData_CurrentCellDirtyStateChanged);
            this.dgData.SelectionChanged += new System.EventHandler(this.dgData_SelectionChanged);
            this.dgData.Sorted += new System.EventHandler(this.dgData_Sorted);
            // 
            // TableLayoutPanel1
            // 
            this.TableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.TableLayoutPanel1.AutoSize = true;
            this.TableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TableLayoutPanel1.ColumnCount = 3;
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel1.Controls.Add(this.buttonClose, 0, 0);
            this.TableLayoutPanel1.Controls.Add(this.buttonInsertDimension, 1, 0);
            this.TableLayoutPanel1.Controls.Add(this.buttonDefault, 2, 0);
            this.TableLayoutPanel1.Location = new System.Drawing.Point(300, 460);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            this.TableLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TableLayoutPanel1.RowCount = 1;
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanel1.Size = new System.Drawing.Size(372, 35);
            this.TableLayoutPanel1.TabIndex = 3;
            // 
            // buttonClose
            // 
            this.buttonClose.AutoSize = true;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(110, 29);
            this.buttonClose.TabIndex = 2;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // buttonInsertDimension
            // 
            this.buttonInsertDimension.AutoSize = true;
            this.buttonInsertDimension.Name = "buttonInsertDimension";
            this.buttonInsertDimension.Size = new System.Drawing.Size(130, 29);
            this.buttonInsertDimension.TabIndex = 0;
            this.buttonInsertDimension.Text = "Insert Dimension";
            this.buttonInsertDimension.UseVisualStyleBackColor = true;
            this.buttonInsertDimension.Click += new System.EventHandler(this.btOK_Click);
            // 
            // buttonDefault
            // 
            this.buttonDefault.AutoSize = true;
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(110, 29);
            this.buttonDefault.TabIndex = 1;
            this.buttonDefault.Text = "Set as Default";
            this.buttonDefault.UseVisualStyleBackColor = true;
            this.buttonDefault.Click += new System.EventHandler(this.btDefault_Click);
            // 
            // groupBoxConfiguration
            // 
            this.groupBoxConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxConfiguration.Controls.Add(this.tableLayoutPanel3);
            this.groupBoxConfiguration.Location = new System.Drawing.Point(12, 12);
            this.groupBoxConfiguration.Name = "groupBoxConfiguration";
            this.groupBoxConfiguration.Size = new System.Drawing.Size(440, 60);
            this.groupBoxConfiguration.TabIndex = 0;
            this.groupBoxConfiguration.TabStop = false;
            this.groupBoxConfiguration.Text = "Configuration";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 5;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.dimensionPresetComboBox, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonSave, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonSaveAs, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonRename, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonDelete, 4, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // dimensionPresetComboBox
            // 
            this.dimensionPresetComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dimensionPresetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dimensionPresetComboBox.Name = "dimensionPresetComboBox";
            this.dimensionPresetComboBox.TabIndex = 0;
            this.dimensionPresetComboBox.SelectedIndexChanged += new System.EventHandler(this.dimensionPresetComboBox_SelectedIndexChanged);
            // 
            // buttonSave
            // 
            this.buttonSave.AutoSize = true;
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.AutoSize = true;
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.TabIndex = 2;
            this.buttonSaveAs.Text = "Save As";
            this.buttonSaveAs.UseVisualStyleBackColor = true;
            this.buttonSaveAs.Click += new System.EventHandler(this.button2_Click);
            // 
            // buttonRename
            // 
            this.buttonRename.AutoSize = true;
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.TabIndex = 3;
            this.buttonRename.Text = "Rename";
            this.buttonRename.UseVisualStyleBackColor = true;
            this.buttonRename.Visible = false;
            // 
            // buttonDelete
            // 
            this.buttonDelete.AutoSize = true;
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.TabIndex = 4;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.checkBoxKilnoti, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.checkBoxOneDimensionLine, 1, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(12, 80);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(440, 30);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // checkBoxKilnoti
            // 
            this.checkBoxKilnoti.AutoSize = true;
            this.checkBoxKilnoti.Name = "checkBoxKilnoti";
            this.checkBoxKilnoti.TabIndex = 0;
            this.checkBoxKilnoti.Text = "Measure Along Picked Line";
            this.checkBoxKilnoti.UseVisualStyleBackColor = true;
            // 
            // checkBoxOneDimensionLine
            // 
            this.checkBoxOneDimensionLine.AutoSize = true;
            this.checkBoxOneDimensionLine.Name = "checkBoxOneDimensionLine";
            this.checkBoxOneDimensionLine.TabIndex = 1;
            this.checkBoxOneDimensionLine.Text = "One Dimension Line";
            this.checkBoxOneDimensionLine.UseVisualStyleBackColor = true;
            this.checkBoxOneDimensionLine.CheckedChanged += new System.EventHandler(this.cbOneDimensionLine_CheckedChanged);
            // 
            // groupBoxShowCategories
            // 
            this.groupBoxShowCategories.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxShowCategories.Controls.Add(this.tableLayoutPanel4);
            this.groupBoxShowCategories.Location = new System.Drawing.Point(462, 12);
            this.groupBoxShowCategories.Name = "groupBoxShowCategories";
            this.groupBoxShowCategories.Size = new System.Drawing.Size(210, 98);
            this.groupBoxShowCategories.TabIndex = 4;
            this.groupBoxShowCategories.TabStop = false;
            this.groupBoxShowCategories.Text = "Show Categories";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.checkBoxArchitectural, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.checkBoxStructural, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.checkBoxMechanical, 0, 2);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 3;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // checkBoxArchitectural
            // 
            this.checkBoxArchitectural.AutoSize = true;
            this.checkBoxArchitectural.Checked = true;
            this.checkBoxArchitectural.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxArchitectural.Name = "checkBoxArchitectural";
            this.checkBoxArchitectural.TabIndex = 0;
            this.checkBoxArchitectural.Text = "Architectural";
            this.checkBoxArchitectural.UseVisualStyleBackColor = true;
            this.checkBoxArchitectural.CheckedChanged += new System.EventHandler(this.cbArchitectural_CheckedChanged);
            // 
            // checkBoxStructural
            // 
            this.checkBoxStructural.AutoSize = true;
            this.checkBoxStructural.Checked = true;
            this.checkBoxStructural.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxStructural.Name = "checkBoxStructural";
            this.checkBoxStructural.TabIndex = 1;
            this.checkBoxStructural.Text = "Structural";
            this.checkBoxStructural.UseVisualStyleBackColor = true;
            this.checkBoxStructural.CheckedChanged += new System.EventHandler(this.cbStructural_CheckedChanged);
            // 
            // checkBoxMechanical
            // 
            this.checkBoxMechanical.AutoSize = true;
            this.checkBoxMechanical.Checked = true;
            this.checkBoxMechanical.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMechanical.Name = "checkBoxMechanical";
            this.checkBoxMechanical.TabIndex = 2;
            this.checkBoxMechanical.Text = "Mechanical";
            this.checkBoxMechanical.UseVisualStyleBackColor = true;
            this.checkBoxMechanical.CheckedChanged += new System.EventHandler(this.cbMechanical_CheckedChanged);
            // 
            // FormCategoryShowDataForm
            // 
            this.AcceptButton = this.buttonInsertDimension;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(684, 507);
            this.Controls.Add(this.groupBoxShowCategories);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.groupBoxConfiguration);
            this.Controls.Add(this.TableLayoutPanel1);
            this.Controls.Add(this.dgData);
            this.MinimumSize = new System.Drawing.Size(700, 400);
            this.Name = "FormCategoryShowDataForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Smart Dimensions";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCategoryShowData_FormClosing);
            this.Load += new System.EventHandler(this.FormShowData_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgData)).EndInit();
            this.TableLayoutPanel1.ResumeLayout(false);
            this.TableLayoutPanel1.PerformLayout();
            this.groupBoxConfiguration.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.groupBoxShowCategories.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private readonly System.Collections.Generic.Dictionary<System.Tuple<object, int>, object> shownCellValues = new System.Collections.Generic.Dictionary<System.Tuple<object, int>, object>();

        /// <summary>
        /// Passes a cell change on only when the value of that data row's column differs from the
        /// one last seen, so that the column 4/5 handlers, which write each other's cells, do not
        /// call each other without end.
        /// </summary>
        private void dgData_CellValueReallyChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                object row = (object)(this.dgData.Rows[e.RowIndex].DataBoundItem as System.Data.DataRowView)?.Row ?? this.dgData.Rows[e.RowIndex];
                var cell = System.Tuple.Create(row, e.ColumnIndex);
                object value = this.dgData[e.ColumnIndex, e.RowIndex].Value;
                if (this.shownCellValues.TryGetValue(cell, out object shown) && object.Equals(shown, value))
                {
                    return;
                }
                this.shownCellValues[cell] = value;
            }
            this.dgData_CellValueChanged(sender, e);
        }
    }
}
