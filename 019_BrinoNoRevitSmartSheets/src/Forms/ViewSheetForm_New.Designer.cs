namespace BrinoNo.Revit.SmartSheets.Forms
{
    internal partial class ViewSheetForm_New
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mapGrid = new System.Windows.Forms.DataGridView();
            this.ViewColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ViewportColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.SheetColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.cropCheck = new System.Windows.Forms.CheckBox();
            this.gBPlace = new System.Windows.Forms.GroupBox();
            this.gBPlacementMethod = new System.Windows.Forms.GroupBox();
            this.rbOriginToOrigin = new System.Windows.Forms.RadioButton();
            this.rbCenterToCenter = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.mapGrid)).BeginInit();
            this.gBPlace.SuspendLayout();
            this.gBPlacementMethod.SuspendLayout();
            this.SuspendLayout();
            // 
            // mapGrid
            // 
            this.mapGrid.AllowUserToAddRows = false;
            this.mapGrid.AllowUserToDeleteRows = false;
            this.mapGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mapGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.mapGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mapGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ViewColumn,
            this.ViewportColumn,
            this.SheetColumn});
            this.mapGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.mapGrid.Location = new System.Drawing.Point(12, 12);
            this.mapGrid.Name = "mapGrid";
            this.mapGrid.RowHeadersVisible = false;
            this.mapGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.mapGrid.Size = new System.Drawing.Size(593, 321);
            this.mapGrid.TabIndex = 0;
            this.mapGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.mapGrid_DataError);
            // 
            // ViewColumn
            // 
            this.ViewColumn.FillWeight = 98.98477F;
            this.ViewColumn.HeaderText = "View";
            this.ViewColumn.Name = "ViewColumn";
            this.ViewColumn.ReadOnly = true;
            // 
            // ViewportColumn
            // 
            this.ViewportColumn.FillWeight = 100.2009F;
            this.ViewportColumn.HeaderText = "Viewport";
            this.ViewportColumn.Name = "ViewportColumn";
            // 
            // SheetColumn
            // 
            this.SheetColumn.FillWeight = 100.8143F;
            this.SheetColumn.HeaderText = "Sheet";
            this.SheetColumn.Name = "SheetColumn";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(446, 339);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "&OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(527, 339);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // cropCheck
            // 
            this.cropCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cropCheck.AutoSize = true;
            this.cropCheck.Location = new System.Drawing.Point(6, 88);
            this.cropCheck.Name = "cropCheck";
            this.cropCheck.Size = new System.Drawing.Size(48, 17);
            this.cropCheck.TabIndex = 7;
            this.cropCheck.Text = "Crop";
            this.cropCheck.UseVisualStyleBackColor = true;
            // 
            // gBPlace
            // 
            this.gBPlace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gBPlace.Controls.Add(this.cropCheck);
            this.gBPlace.Location = new System.Drawing.Point(15, 182);
            this.gBPlace.Name = "gBPlace";
            this.gBPlace.Size = new System.Drawing.Size(284, 111);
            this.gBPlace.TabIndex = 9;
            this.gBPlace.TabStop = false;
            this.gBPlace.Text = "Place view and update";
            this.gBPlace.Visible = false;
            // 
            // gBPlacementMethod
            // 
            this.gBPlacementMethod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gBPlacementMethod.Controls.Add(this.rbOriginToOrigin);
            this.gBPlacementMethod.Controls.Add(this.rbCenterToCenter);
            this.gBPlacementMethod.Location = new System.Drawing.Point(15, 256);
            this.gBPlacementMethod.Name = "gBPlacementMethod";
            this.gBPlacementMethod.Size = new System.Drawing.Size(284, 69);
            this.gBPlacementMethod.TabIndex = 10;
            this.gBPlacementMethod.TabStop = false;
            this.gBPlacementMethod.Text = "Select placement method";
            this.gBPlacementMethod.Visible = false;
            // 
            // rbOriginToOrigin
            // 
            this.rbOriginToOrigin.AutoSize = true;
            this.rbOriginToOrigin.Location = new System.Drawing.Point(7, 44);
            this.rbOriginToOrigin.Name = "rbOriginToOrigin";
            this.rbOriginToOrigin.Size = new System.Drawing.Size(126, 17);
            this.rbOriginToOrigin.TabIndex = 9;
            this.rbOriginToOrigin.Text = "Model Origin to Origin";
            this.rbOriginToOrigin.UseVisualStyleBackColor = true;
            // 
            // rbCenterToCenter
            // 
            this.rbCenterToCenter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbCenterToCenter.AutoSize = true;
            this.rbCenterToCenter.Checked = true;
            this.rbCenterToCenter.Location = new System.Drawing.Point(7, 20);
            this.rbCenterToCenter.Name = "rbCenterToCenter";
            this.rbCenterToCenter.Size = new System.Drawing.Size(128, 17);
            this.rbCenterToCenter.TabIndex = 8;
            this.rbCenterToCenter.TabStop = true;
            this.rbCenterToCenter.Text = "View Center to Center";
            this.rbCenterToCenter.UseVisualStyleBackColor = true;
            // 
            // ViewSheetForm_New
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(614, 374);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.mapGrid);
            this.Controls.Add(this.gBPlace);
            this.Controls.Add(this.gBPlacementMethod);
            this.Name = "ViewSheetForm_New";
            this.ShowIcon = false;
            this.Text = "Views";
            this.Load += new System.EventHandler(this.ViewSheetForm_New_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mapGrid)).EndInit();
            this.gBPlace.ResumeLayout(false);
            this.gBPlace.PerformLayout();
            this.gBPlacementMethod.ResumeLayout(false);
            this.gBPlacementMethod.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView mapGrid;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.CheckBox cropCheck;
        private System.Windows.Forms.GroupBox gBPlace;
        private System.Windows.Forms.GroupBox gBPlacementMethod;
        private System.Windows.Forms.RadioButton rbOriginToOrigin;
        private System.Windows.Forms.RadioButton rbCenterToCenter;
        private System.Windows.Forms.DataGridViewTextBoxColumn ViewColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn ViewportColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn SheetColumn;
    }
}
