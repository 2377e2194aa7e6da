/*
 * A Revit dialog whose checkboxes choose how walls are dimensioned, and which turns those choices
 * into an interactive pick-and-dimension run through FormCategoryShowDataForm. On Load it restores
 * its last position and size from static fields and its checkbox states from an XML profile. The
 * CheckedChanged handlers keep the dependent options enabled or disabled. Clicking OK closes the
 * dialog, runs the wall-picking loop, then writes the checkbox states back to the same profile.
 * setCommandData has to be called before OK is clicked, because the picking code passes uiApp on
 * to the category table and the data form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Ac.Mui;
using BrinoNo.Utilities;
using System.Data;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public class WallDimensioning : System.Windows.Forms.Form
    {

        /// <summary>
        /// These are static, so they outlive each dialog instance and let the next one reopen where
        /// the last closed. A locationX of 0 is read by SetPosition as nothing saved.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int formHeight;
        private static int formWidth;

        private System.Windows.Forms.Button buttonOK;

        private Autodesk.Revit.UI.UIApplication uiApp = null;
        private System.Windows.Forms.CheckBox cbCenterLine;
        private System.Windows.Forms.CheckBox cbIntersectingGrids;
        private System.Windows.Forms.GroupBox gridsGroupBox;
        private System.Windows.Forms.GroupBox openingsGroupBox;
        private System.Windows.Forms.CheckBox cbIntersectingOpenings;
        private System.Windows.Forms.GroupBox wallsGroupBox;
        private System.Windows.Forms.CheckBox cbIntersectingWalls;
        private System.Windows.Forms.CheckBox cbSeparateDimensionLines;
        private System.Windows.Forms.CheckBox cbGridDuplicate;
        private System.Windows.Forms.CheckBox cbSelectDimensionLine;
        private System.Windows.Forms.CheckBox cbJoindGridDimensions;
        private System.Windows.Forms.GroupBox joinDimensionsGroupBox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        public WallDimensioning()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Control texts are replaced through Localization only at run time, not inside the
            // Forms designer.
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
            }
        }

		/// <summary>
		/// Keeps the UIApplication that GetWorkDoneMultipleWallSelecting hands to the category
		/// table and to the data form.
		/// </summary>
		public void setCommandData(Autodesk.Revit.UI.UIApplication cd)
		{
			this.uiApp = cd;
		}

        #region multiple walls
        /// <summary>
        /// Builds the dimension category table and a FormCategoryShowDataForm, lets the user pick
        /// walls until a pick is cancelled, then asks for a dimension point and dimensions the
        /// picked walls using GetModeNumber and the checkbox states.
        /// </summary>
        private bool GetWorkDoneMultipleWallSelecting()
        {
            // Both arrays go as-is to the data form's constructor together with the column
            // headers.
            bool[] autoDimCheckBoxData = { false };
            int[] autoDimCheckBoxpos = { 10, 150, 65 };
            string[] arrCategory = new string[]
            {
                "Category Id",
                "Category Name",
                Localization.GetString("columnHeaderAutoDimension"),
                "Between Elements",
                "On Element",
                Localization.GetString("columnHeaderCenterLine")
                };
            bool[] visibleColums = { true, true, false, true, true, true };
            DimensionCategorysList dimensionCategorysList = new DimensionCategorysList();
            HashSet<int> categorys;
            categorys = dimensionCategorysList.getDimensionCategorysList();
            DataTable dataSet = dimensionCategorysList.getDimensionsDataTable(categorys,uiApp);
            // These columns are added to the table returned by getDimensionsDataTable; if that
            // table already had a column with one of these names, DataTable.Columns.Add would
            // throw DuplicateNameException.
            dataSet.Columns.Add("Auto Dimension", typeof(bool));
            dataSet.Columns.Add("Between Elements", typeof(bool));
            dataSet.Columns.Add("On Element", typeof(bool));
            dataSet.Columns.Add("Center Line", typeof(bool));
            FormCategoryShowDataForm myform = new FormCategoryShowDataForm(dataSet.DefaultView, "Dimensions",
                DataGridViewSelectionMode.FullRowSelect, autoDimCheckBoxData, autoDimCheckBoxpos, arrCategory);
            myform.setCommandData(uiApp);
            List<DimensionCategoriesInfo> arrDimensionCategoriesInfo = new List<DimensionCategoriesInfo>();
            bool selectJoinedGridsCehckBox = false;
            
            Dictionary<ElementId, DimensionCreationMode> dicAnnotationMode = new Dictionary<ElementId, DimensionCreationMode>();
            List<ElementFilter> sebsidiaryFilter = new List<ElementFilter>();
            List<int> enabledCategory = new List<int>();


            foreach (DimensionCategoriesInfo catInfo in arrDimensionCategoriesInfo)
            {
                ElementCategoryFilter categoryFilter;
                categoryFilter = new ElementCategoryFilter(new ElementId(catInfo.CategoryId));
                sebsidiaryFilter.Add(categoryFilter);
                enabledCategory.Add(catInfo.CategoryId);
                dicAnnotationMode.Add(new ElementId(catInfo.CategoryId), catInfo.DimensionMode);
            }

            // Any category filters added above are discarded, so the filter list ends up holding
            // only walls, doors and windows.
            sebsidiaryFilter.Clear();
            
            ElementCategoryFilter wallFilter = new ElementCategoryFilter(BuiltInCategory.OST_Walls);
            ElementCategoryFilter doorFilter = new ElementCategoryFilter(BuiltInCategory.OST_Doors);
            ElementCategoryFilter windowFilter = new ElementCategoryFilter(BuiltInCategory.OST_Windows);

            sebsidiaryFilter.Add(wallFilter);
            sebsidiaryFilter.Add(doorFilter);
            sebsidiaryFilter.Add(windowFilter);

            bool wallSelected = false;
            bool pickPointSelected = false;

            LogicalOrFilter templogicalOrFilter = new LogicalOrFilter(sebsidiaryFilter);
            

            // Checkbox states are copied before the picking loop, because the dialog has already
            // been closed by then.
            selectJoinedGridsCehckBox = this.cbIntersectingGrids.Checked;
            myform.joinGridDimensions = this.cbJoindGridDimensions.Checked;


            // Multiple-wall mode is set before the first GetWallForMultipleWalls call.
            myform.multipleWallSelectMode = true;

           List<List<FormCategoryShowDataForm.DimensionedElement>> allDimensionElements = new List<List<FormCategoryShowDataForm.DimensionedElement>>();

			// Each successful pick sets wallSelected and loops again. A cancelled pick ends
			// selection and asks for the dimension point. An InvalidOperationException assigns a
			// new work plane and retries the pick once. Any other exception leaves with
			// pickPointSelected still false.
			while (true)
			{
				try
				{
					myform.GetWallForMultipleWalls();
					wallSelected = true;
				}
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    pickPointSelected = myform.PickDimensionPointMultipleWalls();
                    break;
                }
                catch (Autodesk.Revit.Exceptions.InvalidOperationException)
				{
					// If the retried pick throws InvalidOperationException again, the general
					// catch below ends the loop.
					myform.CreateAndAssignNewWorkplane();
					try
					{
						myform.GetWallForMultipleWalls();
						wallSelected = true;
					}
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        pickPointSelected = myform.PickDimensionPointMultipleWalls();
                        break;
                    }
                    catch (Exception)
					{
						break;
					}
				}
				catch (Exception)
				{
					break;
                }
                }
			
            int modeTemp = GetModeNumber();
            // Dimensions are created only when at least one wall was picked and a point was picked
            // afterwards. Cancelling the very first pick leaves wallSelected false, so nothing is
            // created.
            if(wallSelected && pickPointSelected)
            {
            myform.MultipleWallsDimensionig(dicAnnotationMode, selectJoinedGridsCehckBox, modeTemp, this.cbCenterLine.Checked,
                this.cbSeparateDimensionLines.Checked,this.cbGridDuplicate.Checked);

         }
            // The result is true on every path, including when nothing was dimensioned.
            return true;
        }

        /// <summary>
        /// Walls and openings set the mode first: openings only gives 2, walls only gives 3, and
        /// both give 4. Grids matter only when both are unchecked: grids gives 5, nothing gives 1.
        /// For example, walls plus grids gives 3.
        /// </summary>
        private int GetModeNumber()
            {
            if (!this.cbIntersectingWalls.Checked && !this.cbIntersectingOpenings.Checked && !this.cbIntersectingGrids.Checked)
            { return 1; } //No Walls, Openings Or Grids
            else if (this.cbIntersectingOpenings.Checked && !this.cbIntersectingWalls.Checked) { return 2; } //Only Openings
            else if (this.cbIntersectingWalls.Checked && !this.cbIntersectingOpenings.Checked) { return 3; } //Only Walls
            else if (this.cbIntersectingWalls.Checked && this.cbIntersectingOpenings.Checked) { return 4; }  //Walls and Openings
            else if (!this.cbIntersectingWalls.Checked && !this.cbIntersectingOpenings.Checked && this.cbIntersectingGrids.Checked) { return 5; }  //Only Grids
            else return 0;
            
        }

        #endregion
        /// <summary>
        /// A saved X of 0 takes the default branch, so a dialog closed at the screen's left edge
        /// reopens at (100, 100) with its designer size.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(formWidth, formHeight);
            }
            else
            {
                this.Location = new System.Drawing.Point(100, 100);
            }
        }

        #region IsWallConnectedToWall
        /// <summary>
        /// Looks at both ends (indices 0 and 1) of wall0's location curve for an element with
        /// wall1's Id. The cast throws InvalidCastException if wall0's location is not a
        /// LocationCurve.
        /// </summary>
        private bool IsWallJoinedWithWall(Wall wall0, Wall wall1)
        {
            var joints = ((LocationCurve)wall0.Location);
            for (int i = 0; i < 2; i++)
            {
                ElementArray connectedWalls = joints.get_ElementsAtJoin(i);
                foreach (Element w in connectedWalls)
                {
                    if (w.Id == wall1.Id)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the order of allWalls, and an empty input list gives an empty result. The join
        /// test runs from each candidate's curve ends, not from masterWall's.
        /// </summary>
        private List<Wall> FindWallsJoinedWithWall(Wall masterWall, List<Wall> allWalls)
        {
            //create empty wall list
            List<Wall> joinedWalls = new List<Wall>();

            //loop through all walls
            foreach (Wall wall in allWalls)
            {
                //if wall intersects, join to list
                if (IsWallJoinedWithWall(wall, masterWall))
                {
                    joinedWalls.Add(wall);
                }
            }
            //return walls collection
            return joinedWalls;
        }

        #endregion
        #region Events

        //Create Wall Dimensions
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Close comes first so FormClosing stores the position and the dialog is out of the
            // way before the Revit picks start.
            Close();
            GetWorkDoneMultipleWallSelecting();

            // The constructor arguments follow its parameter order. WallDimensioning_Load reads
            // them back by property name, so the two must stay in step.
            WallDimesioningSerializationInfo delSerInfo = new WallDimesioningSerializationInfo(
                false, this.cbIntersectingOpenings.Checked, this.cbIntersectingWalls.Checked, this.cbCenterLine.Checked,
                this.cbIntersectingGrids.Checked, this.cbSeparateDimensionLines.Checked, this.cbGridDuplicate.Checked,
                this.cbSelectDimensionLine.Checked, this.cbJoindGridDimensions.Checked);

            // This is the same file name that WallDimensioning_Load deserializes.
            AppDomainUtils.ApplicationData.SerializeXml(delSerInfo, "WallDimensionProfiles.xml");
                
        }

        private void rbJoinedWalls_CheckedChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// A null profile leaves the designer defaults in place. Setting Checked here raises the
        /// CheckedChanged handlers only when a value actually changes, which brings the Enabled
        /// states into line with the restored values.
        /// </summary>
        private void WallDimensioning_Load(object sender, EventArgs e)
        {
            SetPosition();
            WallDimesioningSerializationInfo delSerInfo = (WallDimesioningSerializationInfo)
                AppDomainUtils.ApplicationData.DeserializeXml(typeof(WallDimesioningSerializationInfo), "WallDimensionProfiles.xml");
            if (delSerInfo != null)
            {
                // Grids is restored before SeparateDimensions, so the separate-lines handler runs
                // last and its disabling of cbGridDuplicate is not undone.
                this.cbIntersectingOpenings.Checked = delSerInfo.OnHostedElements;
                this.cbIntersectingWalls.Checked = delSerInfo.OnJoinedWalls;
                this.cbCenterLine.Checked = delSerInfo.Centerline;
                this.cbGridDuplicate.Checked = delSerInfo.RemoveGridsDuplicate;
                this.cbIntersectingGrids.Checked = delSerInfo.Grids;
                this.cbSeparateDimensionLines.Checked = delSerInfo.SeparateDimensions;
                this.cbSelectDimensionLine.Checked = delSerInfo.SelectDimension;
                this.cbJoindGridDimensions.Checked = delSerInfo.JoinGridDimension;
            }
        }

            /// <summary>
            /// Stores the location and size in the statics read by SetPosition.
            /// </summary>
            private void WallDimensioning_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = this.Location.X;
            locationY = this.Location.Y;
            formHeight = this.Height;
            formWidth = this.Width;
        }
        /// <summary>
        /// Centerline can only be changed while intersecting walls is checked. Its Checked value is
        /// kept while disabled and is still passed to MultipleWallsDimensionig.
        /// </summary>
        private void cbIntersectingWalls_CheckedChanged(object sender, EventArgs e)
        {
            if (cbIntersectingWalls.Checked)
            {
                this.cbCenterLine.Enabled = true;
            }
            else
            {
                this.cbCenterLine.Enabled = false;
            }
        }
        
        /// <summary>
        /// Removing duplicates is offered only with grids on and separate dimension lines off.
        /// Example: grids on and separate lines on leaves it disabled.
        /// </summary>
        private void cbIntersectingGrids_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbIntersectingGrids.Checked && !this.cbSeparateDimensionLines.Checked)
            {
                this.cbGridDuplicate.Enabled = true;
            }
            else
            {
                this.cbGridDuplicate.Enabled = false;
            }
        }

        /// <summary>
        /// This is the same rule as the grids handler, seen from the other checkbox. When both are
        /// unchecked, Enabled is left as the grids handler or the designer last set it.
        /// </summary>
        private void cbSeparateDimensionLines_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbSeparateDimensionLines.Checked)
            {
                this.cbGridDuplicate.Enabled = false;
            }
            else    
            if (this.cbIntersectingGrids.Checked) 
                { this.cbGridDuplicate.Enabled = true;  }
        }

        private void cbSelectDimensionLine_CheckedChanged(object sender, EventArgs e)
               {
        }
        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            cbIntersectingGrids = new CheckBox();
            cbCenterLine = new CheckBox();
            buttonOK = new Button();
            gridsGroupBox = new GroupBox();
            cbGridDuplicate = new CheckBox();
            openingsGroupBox = new GroupBox();
            cbIntersectingOpenings = new CheckBox();
            wallsGroupBox = new GroupBox();
            cbIntersectingWalls = new CheckBox();
            cbSeparateDimensionLines = new CheckBox();
            cbSelectDimensionLine = new CheckBox();
            cbJoindGridDimensions = new CheckBox();
            joinDimensionsGroupBox = new GroupBox();
            gridsGroupBox.SuspendLayout();
            openingsGroupBox.SuspendLayout();
            wallsGroupBox.SuspendLayout();
            joinDimensionsGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // cbIntersectingGrids
            // 
            cbIntersectingGrids.AutoSize = true;
            cbIntersectingGrids.Location = new System.Drawing.Point(15, 19);
            cbIntersectingGrids.Name = "cbIntersectingGrids";
            cbIntersectingGrids.Size = new System.Drawing.Size(108, 17);
            cbIntersectingGrids.TabIndex = 6;
            cbIntersectingGrids.Text = "Intersecting Grids";
            cbIntersectingGrids.UseVisualStyleBackColor = true;
            cbIntersectingGrids.CheckedChanged += cbIntersectingGrids_CheckedChanged;
            // 
            // cbCenterLine
            // 
            cbCenterLine.AutoSize = true;
            cbCenterLine.Enabled = false;
            cbCenterLine.Location = new System.Drawing.Point(152, 19);
            cbCenterLine.Name = "cbCenterLine";
            cbCenterLine.Size = new System.Drawing.Size(76, 17);
            cbCenterLine.TabIndex = 5;
            cbCenterLine.Text = "Centerline ";
            cbCenterLine.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            buttonOK.Location = new System.Drawing.Point(247, 226);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 4;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += buttonOK_Click;
            // 
            // gridsGroupBox
            // 
            gridsGroupBox.Controls.Add(cbGridDuplicate);
            gridsGroupBox.Controls.Add(cbIntersectingGrids);
            gridsGroupBox.Location = new System.Drawing.Point(10, 63);
            gridsGroupBox.Name = "gridsGroupBox";
            gridsGroupBox.Size = new System.Drawing.Size(312, 49);
            gridsGroupBox.TabIndex = 5;
            gridsGroupBox.TabStop = false;
            gridsGroupBox.Text = "Grids";
            // 
            // cbGridDuplicate
            // 
            cbGridDuplicate.AutoSize = true;
            cbGridDuplicate.Enabled = false;
            cbGridDuplicate.Location = new System.Drawing.Point(152, 19);
            cbGridDuplicate.Name = "cbGridDuplicate";
            cbGridDuplicate.Size = new System.Drawing.Size(133, 17);
            cbGridDuplicate.TabIndex = 7;
            cbGridDuplicate.Text = "Remove if Duplicates  ";
            cbGridDuplicate.UseVisualStyleBackColor = true;
            // 
            // openingsGroupBox
            // 
            openingsGroupBox.Controls.Add(cbIntersectingOpenings);
            openingsGroupBox.Location = new System.Drawing.Point(10, 118);
            openingsGroupBox.Name = "openingsGroupBox";
            openingsGroupBox.Size = new System.Drawing.Size(312, 49);
            openingsGroupBox.TabIndex = 7;
            openingsGroupBox.TabStop = false;
            openingsGroupBox.Text = "Openings";
            // 
            // cbIntersectingOpenings
            // 
            cbIntersectingOpenings.AutoSize = true;
            cbIntersectingOpenings.Location = new System.Drawing.Point(15, 19);
            cbIntersectingOpenings.Name = "cbIntersectingOpenings";
            cbIntersectingOpenings.Size = new System.Drawing.Size(129, 17);
            cbIntersectingOpenings.TabIndex = 6;
            cbIntersectingOpenings.Text = "Intersecting Openings";
            cbIntersectingOpenings.UseVisualStyleBackColor = true;
            // 
            // wallsGroupBox
            // 
            wallsGroupBox.Controls.Add(cbCenterLine);
            wallsGroupBox.Controls.Add(cbIntersectingWalls);
            wallsGroupBox.Location = new System.Drawing.Point(10, 12);
            wallsGroupBox.Name = "wallsGroupBox";
            wallsGroupBox.Size = new System.Drawing.Size(312, 45);
            wallsGroupBox.TabIndex = 8;
            wallsGroupBox.TabStop = false;
            wallsGroupBox.Text = "Walls";
            // 
            // cbIntersectingWalls
            // 
            cbIntersectingWalls.AutoSize = true;
            cbIntersectingWalls.Location = new System.Drawing.Point(15, 19);
            cbIntersectingWalls.Name = "cbIntersectingWalls";
            cbIntersectingWalls.Size = new System.Drawing.Size(110, 17);
            cbIntersectingWalls.TabIndex = 6;
            cbIntersectingWalls.Text = "Intersecting Walls";
            cbIntersectingWalls.UseVisualStyleBackColor = true;
            cbIntersectingWalls.CheckedChanged += cbIntersectingWalls_CheckedChanged;
            // 
            // cbSeparateDimensionLines
            // 
            cbSeparateDimensionLines.AutoSize = true;
            cbSeparateDimensionLines.Location = new System.Drawing.Point(25, 226);
            cbSeparateDimensionLines.Name = "cbSeparateDimensionLines";
            cbSeparateDimensionLines.Size = new System.Drawing.Size(127, 17);
            cbSeparateDimensionLines.TabIndex = 9;
            cbSeparateDimensionLines.Text = "Two Dimension Lines";
            cbSeparateDimensionLines.UseVisualStyleBackColor = true;
            cbSeparateDimensionLines.CheckedChanged += cbSeparateDimensionLines_CheckedChanged;
            // 
            // cbSelectDimensionLine
            // 
            cbSelectDimensionLine.Location = new System.Drawing.Point(152, 19);
            cbSelectDimensionLine.Name = "cbSelectDimensionLine";
            cbSelectDimensionLine.Size = new System.Drawing.Size(136, 17);
            cbSelectDimensionLine.TabIndex = 10;
            cbSelectDimensionLine.Text = "Select Dimension Line";
            cbSelectDimensionLine.UseVisualStyleBackColor = true;
            cbSelectDimensionLine.Visible = false;
            cbSelectDimensionLine.CheckedChanged += cbSelectDimensionLine_CheckedChanged;
            // 
            // cbJoindGridDimensions
            // 
            cbJoindGridDimensions.AutoSize = true;
            cbJoindGridDimensions.Location = new System.Drawing.Point(15, 19);
            cbJoindGridDimensions.Name = "cbJoindGridDimensions";
            cbJoindGridDimensions.Size = new System.Drawing.Size(125, 17);
            cbJoindGridDimensions.TabIndex = 11;
            cbJoindGridDimensions.Text = "Join Dimension Lines";
            cbJoindGridDimensions.UseVisualStyleBackColor = true;
            // 
            // joinDimensionsGroupBox
            // 
            joinDimensionsGroupBox.Controls.Add(cbSelectDimensionLine);
            joinDimensionsGroupBox.Controls.Add(cbJoindGridDimensions);
            joinDimensionsGroupBox.Location = new System.Drawing.Point(10, 173);
            joinDimensionsGroupBox.Name = "joinDimensionsGroupBox";
            joinDimensionsGroupBox.Size = new System.Drawing.Size(312, 47);
            joinDimensionsGroupBox.TabIndex = 12;
            joinDimensionsGroupBox.TabStop = false;
            joinDimensionsGroupBox.Text = "Join Dimensions";
            // 
            // WallDimensioning
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(332, 265);
            Controls.Add(joinDimensionsGroupBox);
            Controls.Add(cbSeparateDimensionLines);
            Controls.Add(wallsGroupBox);
            Controls.Add(openingsGroupBox);
            Controls.Add(gridsGroupBox);
            Controls.Add(buttonOK);
            Name = "WallDimensioning";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            Text = "Wall Dimensioning Configuration";
            Load += WallDimensioning_Load;
            FormClosing += WallDimensioning_FormClosing;
            gridsGroupBox.ResumeLayout(false);
            gridsGroupBox.PerformLayout();
            openingsGroupBox.ResumeLayout(false);
            openingsGroupBox.PerformLayout();
            wallsGroupBox.ResumeLayout(false);
            wallsGroupBox.PerformLayout();
            joinDimensionsGroupBox.ResumeLayout(false);
            joinDimensionsGroupBox.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
