/*
 * Maps views to sheets and places each view on its chosen sheet in the active Revit document. The
 * constructor fills a grid with one read-only row per view and a combo column listing the sheet
 * keys from SheetManager.GetSheets. On load, every row can be preset to DefaultSheetName. On OK,
 * the rows are checked and turned into view/sheet pairs. Each pair is then placed inside its own
 * SubTransaction: an already placed view may be duplicated, crop and scale are applied, a
 * placement point is found, the viewport is added and retyped, and its position is corrected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using BrinoNo.Revit.SmartSheets.Classes;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.SmartSheets.Classes.Exceptions;
using BrinoNo.ElementUtils;
using Form = System.Windows.Forms.Form;
using View = Autodesk.Revit.DB.View;


namespace BrinoNo.Revit.SmartSheets.Forms
{
    /// <summary>
    /// Represents a dialog form to map a list of views to a list of sheets.
    /// </summary>
    /// <remarks>
    /// Displays a <see cref="DataGridView"/> with a <see cref="DataGridViewComboBoxColumn"/> containing available sheets and 
    /// a <see cref="DataGridViewTextBoxColumn"/> containing the list of views. Places each view on the sheet selected in its row.
    /// </remarks>
    internal class ViewSheetForm : Form
    {
        /// <summary>Default sheet number to shown in the list</summary>
        internal string DefaultSheetName = null;

        /// <summary>
        /// Template view, template viewport and default sheet feed UtilitiesSS origin recalculation
        /// in the OK handler; they stay null unless the caller sets them before OK is pressed.
        /// </summary>
        internal View TemplateView = null;
        internal Element TemplateViewport = null;
        internal ViewSheet DefaultSheet = null;


        /// <summary>
        /// Keyed by the text shown in the sheet combo, so the OK handler turns the selected text
        /// back into a SheetInfo through this key.
        /// </summary>
        private SortedDictionary<string, SheetInfo> m_sheets;
        private List<ViewInfo> m_views;
        /// <summary>
        /// The center of this box is the default placement point for every view; a recalculated
        /// point can replace it per view.
        /// </summary>
        private BoundingBoxXYZ m_locationOnSheet;
        /// <summary>
        /// Crop settings copied onto each view by SetViewAndCrop when the crop box is checked.
        /// </summary>
        private CropInfo m_originalCrop;
        /// <summary>
        /// Scale copied onto each view when the scale box is checked; non-3D views receive it even
        /// when it is 0, while non-perspective 3D views skip 0.
        /// </summary>
        private int m_originalScale;
        private ViewManager m_viewService = new ViewManager();
        /// <summary>
        /// Viewport type assigned to every placed viewport; a failed assignment is ignored and the
        /// viewport keeps its type.
        /// </summary>
        private ElementType m_viewPortType = null;

        private DataGridView mapGrid;
        private DataGridViewTextBoxColumn ViewColumn;
        private DataGridViewComboBoxColumn SheetColumn;
        private Button okButton;
        private Button cancelButton;
        private CheckBox scaleCheck;
        private CheckBox cropCheck;
        private GroupBox gBPlace;
        private GroupBox gBPlacementMethod;
        private RadioButton rbOriginToOrigin;
        private RadioButton rbCenterToCenter;
        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the form
        /// </summary>
        /// <param name="viewsToPlace">Views to map to sheets.</param>
        /// <param name="location">Location of viewport</param>
        /// <param name="cropInfo">Crop information</param>
        /// <param name="scale">Scale information</param>
        public ViewSheetForm(List<ViewInfo> viewsToPlace, BoundingBoxXYZ location, CropInfo cropInfo, int scale
            , ElementType viewPortType
            , SheetGeneratorInfo config)
        {
            // Arguments are stored before the controls exist; the grid is filled only after
            // InitializeComponent has built the columns.
            m_views = viewsToPlace;
            m_locationOnSheet = location;
            m_originalCrop = cropInfo;
            m_originalScale = scale;
            m_viewPortType = viewPortType;
          
            InitializeComponent();
            Ac.Gui.Forms.Utils.TextRendering.Set(this);
            Ac.Mui.Localization.SetControlsText(this);
            // Turning off auto-generation keeps the grid to the two designer columns, which the OK
            // handler reads by index (0 = view, 1 = sheet).
            mapGrid.AutoGenerateColumns = false;
            // Columns are looked up by name constants, so these must match the Name values set in
            // InitializeComponent or the header assignment fails.
            mapGrid.Columns[GlobalConstantsSS.ColumnName_SheetColumn].HeaderText = Ac.Mui.Localization.GetString("lbSheet");
            mapGrid.Columns[GlobalConstantsSS.ColumnName_ViewColumn].HeaderText = Ac.Mui.Localization.GetString("lbView");
            // SortedDictionary yields its keys in sorted order, so the combo lists sheets sorted
            // by key.
            m_sheets = SheetManager.GetSheets();
            foreach (KeyValuePair<string, SheetInfo> sheet in m_sheets)
            {
                SheetColumn.Items.Add(sheet.Key);
            }

            // Add view names
            foreach (ViewInfo view in m_views)
            {
                // Only the view cell is filled; the sheet cell stays empty unless the Load handler
                // presets it.
                mapGrid.Rows.Add(new object[]
                {
                    view.DisplayName
                });
            }


            // Both group boxes are hidden, so the placement options come only from config and the
            // user cannot change them here.
            scaleCheck.Checked = config.Scale;
            cropCheck.Checked = config.Crop;
            rbCenterToCenter.Checked = config.CenterToCenter;
            rbOriginToOrigin.Checked = config.OriginToOrigin;
        }

        /// <summary>
        /// Handles the cancel button event 
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }


        /// <summary>
        /// Handles the OK button event
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            string MessageAlert = null;
            List<KeyValuePair<ViewInfo, ViewSheet>> map = new List<KeyValuePair<ViewInfo, ViewSheet>>();
            // Check that every row has a different sheet.
            var rows = mapGrid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[1].Value != null ? row.Cells[1].Value.ToString() : "").Distinct();
            if (rows.Count() != mapGrid.Rows.Count)
            {
                MessageAlert = Ac.Mui.Localization.GetString("msg22");
            }
            else
            {
                foreach (DataGridViewRow row in mapGrid.Rows)
                {
                    // Reached only when the distinct check passed, so at most one row can be
                    // empty; map is dropped and the method returns after the warning.
                    if (row.Cells[1].Value == null)
                    {
                        MessageAlert = Ac.Mui.Localization.GetString("msg23");
                        map = null;
                        break;
                    }
                    else
                    {
                        ViewInfo view = null;
                        // The view is matched by display name, and the first view with that name
                        // wins.
                        foreach (ViewInfo item in m_views)
                        {
                            if (item.DisplayName == row.Cells[0].Value.ToString())
                            {
                                view = item;
                                break;
                            }
                        }
                        ViewSheet sheet = null;
                        foreach (KeyValuePair<string, SheetInfo> item in m_sheets)
                        {
                            if (item.Key == row.Cells[1].Value.ToString())
                            {
                                sheet = SheetManager.GetSheet(item.Value);
                                break;
                            }
                        }
                        map.Add(new KeyValuePair<ViewInfo, ViewSheet>(view, sheet));
                    }
                }
            }

            if (!string.IsNullOrEmpty(MessageAlert))
            {
                MessageBox.Show(MessageAlert
                , Ac.Mui.Localization.GetString("msg015")
                , MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            bool isError = false;
            // Each pair gets its own SubTransaction, so a failure rolls back only that view and
            // the loop moves on to the next pair.
            foreach (KeyValuePair<ViewInfo, ViewSheet> pair in map)
            {
                // Generate the view group on the sheet
                SubTransaction transaction = new SubTransaction(CommonUiApplication.Application.ActiveUIDocument.Document);
                transaction.Start();

                ElementId viewId = new ElementId(pair.Key.Id);

                UV PlaceCenterPoint = ViewManager.GetCenterPoint(m_locationOnSheet);

                View view = CollectorUtils.GetElement(CommonUiApplication.Application.ActiveUIDocument.Document, viewId) as View;
                // Placed views other than legends and area plans require confirmation. Yes
                // duplicates the view. No rolls back this pair and stops the loop, so pairs
                // already committed stay placed and later ones are skipped.
                if (ViewManager.IsPlaced(view) && view.ViewType != ViewType.Legend && view.ViewType != ViewType.AreaPlan)
                { // Duplicate if view already places
                    if (MessageBox.Show(Ac.Mui.Localization.GetString("msg014", new object[] { pair.Key.DisplayName }), Ac.Mui.Localization.GetString("lbDuplicate"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        view = m_viewService.DuplicateView(view);
                        // A failed duplication shows msg013, undoes this pair and continues with
                        // the next one.
                        if (view == null)
                        {
                            MessageBox.Show(Ac.Mui.Localization.GetString("msg013", new object[] { pair.Key.DisplayName })
                            , Ac.Mui.Localization.GetString("lbDuplicate")
                            , MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            transaction.RollBack();
                            continue;
                        }
                    }
                    else
                    {
                        transaction.RollBack();
                        break;
                    }
                }

                // Crop and scale are applied first, and the document is regenerated so later
                // location calculations see the updated view extents.
                SetViewAndCrop(view);
                DocumentRefreshUtils.RegenerateDocument(CommonUiApplication.Application.ActiveUIDocument.Document);

                //Modify Origin
                if (UtilitiesSS.IsOriginRecalculationNeeded(view, TemplateView, rbCenterToCenter.Checked))
                {
                    // Replaces the default center with a point derived from the template viewport,
                    // template view, target sheet and default sheet; the result can be null.
                    PlaceCenterPoint = UtilitiesSS.CalculateLocation(TemplateViewport, TemplateView, view, pair.Value, DefaultSheet);
                }

                // Without a point the view cannot be placed, so this pair is undone and skipped.
                if (PlaceCenterPoint == null)
                {
                    transaction.RollBack();
                    continue;
                }
                // Regenerating after AddView lets GetViewport find the new viewport on the target
                // sheet.
                ViewUtils.AddView(pair.Value, view, PlaceCenterPoint);
                DocumentRefreshUtils.RegenerateDocument(CommonUiApplication.Application.ActiveUIDocument.Document);

                Element placedViewport = ViewManager.GetViewport(view, pair.Value);
                // No viewport was found, so this pair is rolled back and never committed.
                if (placedViewport == null)
                {
                    SubTransactionUtilities.RollBack(transaction);
                }
                else
                {
                    //Assign viewport type
                    try
                    {
                        placedViewport.ChangeTypeId(m_viewPortType.Id);
                    }
                    catch { }

                    DocumentRefreshUtils.RegenerateDocument(CommonUiApplication.Application.ActiveUIDocument.Document);
                    // The same test as before placement decides the method: a recalculated point
                    // moves the viewport itself, while the default center goes through
                    // SheetManager.CorrectPosition.
                    if (UtilitiesSS.IsOriginRecalculationNeeded(view, TemplateView, rbCenterToCenter.Checked))
                    {
                        UtilitiesSS.MoveVieport(PlaceCenterPoint, pair.Value, placedViewport);
                    }
                    else
                    {
                        SheetManager.CorrectPosition(PlaceCenterPoint, view, pair.Value);
                    }

                    DocumentRefreshUtils.RegenerateDocument(CommonUiApplication.Application.ActiveUIDocument.Document);

                    // Commit happens only on this path, after the viewport exists and has been
                    // positioned.
                    transaction.Commit();
                    
                }

            }

            // The dialog closes with OK after the loop, even when a pair was skipped or the loop
            // stopped after a declined duplication.
            if (!isError)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Sets the crop and scale of the view
        /// </summary>
        private void SetViewAndCrop(View view)
        {

            // Crop settings are copied only when the crop box is checked.
            if (cropCheck.Checked)
            {
                // The crop region is not assigned on sections and 3D views, and failures on other
                // types are ignored, but the active and visible flags are still copied for every
                // view type.
                if (view.ViewType != ViewType.Section && view.ViewType != ViewType.ThreeD)
                {
                    try
                    {
                        view.CropBox = m_originalCrop.CropRegion;
                    }
                    catch(Exception)
                    {
                        // Do nothing, can't set cropbox on some view types
                    }
                }

                view.CropBoxActive = m_originalCrop.CroppingEnalbed;
                view.CropBoxVisible = m_originalCrop.CropBoxVisible;
            }

            // Scale is applied only when checked and only to view types that IsViewTypeValid
            // accepts.
            if (scaleCheck.Checked && IsViewTypeValid(view.ViewType))
            {
                View3D view3D = view as View3D;
                if (view3D == null || (!view3D.IsPerspective && m_originalScale != 0))
                {
                    view.Scale = m_originalScale;
                }

                // Perspective 3D views keep their own scale, and a warning naming the view is
                // shown for each one.
                if (view3D != null && view3D.IsPerspective)
                {
                    MessageBox.Show(Ac.Mui.Localization.GetString ("msg016", new object[] { view3D.Name })
                        , Ac.Mui.Localization.GetString("lbScale")
                        , MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }


        }

        /// <summary>
        /// Determine if this viewtype has scale support
        /// </summary>
        private bool IsViewTypeValid(ViewType type)
        {
            // Schedules, reports and sheets are excluded, so SetViewAndCrop never sets a scale on
            // them.
            return type != ViewType.ColumnSchedule
                &&
                type != ViewType.Schedule
                &&
                type != ViewType.PresureLossReport
                &&
                type != ViewType.PanelSchedule
                &&
                type != ViewType.LoadsReport
                &&
                type != ViewType.DrawingSheet
                &&
                type != ViewType.CostReport;
        }


        /// <summary>
        /// Handles the loading event of the form.
        /// </summary>
        private void ViewSheetForm_Load(object sender, EventArgs e)
        {
            // Load runs after the constructor, so the rows already exist. With several views and a
            // DefaultSheetName, all rows get the same sheet and OK reports msg22 until the user
            // picks distinct sheets.
            if (DefaultSheetName != null)
            {
                foreach (DataGridViewRow row in mapGrid.Rows)
                {
                    try
                    {
                        // A name missing from the combo items raises a grid data error, which the
                        // empty mapGrid_DataError handler absorbs without showing the default
                        // dialog.
                        row.Cells[GlobalConstantsSS.ColumnName_SheetColumn].Value = DefaultSheetName;
                    }
                    catch
                    {
                        //suppress errors
                    }
                }
            }
        }

        /// <summary>
        /// Handles the data error event of the data grid.
        /// </summary>
        private void mapGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Releases the resources used by the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.mapGrid = new DataGridView();
            this.ViewColumn = new DataGridViewTextBoxColumn();
            this.SheetColumn = new DataGridViewComboBoxColumn();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.scaleCheck = new CheckBox();
            this.cropCheck = new CheckBox();
            this.gBPlace = new GroupBox();
            this.gBPlacementMethod = new GroupBox();
            this.rbOriginToOrigin = new RadioButton();
            this.rbCenterToCenter = new RadioButton();
            ((ISupportInitialize)(this.mapGrid)).BeginInit();
            this.gBPlace.SuspendLayout();
            this.gBPlacementMethod.SuspendLayout();
            this.SuspendLayout();
            // 
            // mapGrid
            // 
            this.mapGrid.AllowUserToAddRows = false;
            this.mapGrid.AllowUserToDeleteRows = false;
            this.mapGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mapGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.mapGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mapGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.ViewColumn,
            this.SheetColumn});
            this.mapGrid.EditMode = DataGridViewEditMode.EditOnEnter;
            this.mapGrid.Location = new System.Drawing.Point(12, 12);
            this.mapGrid.Name = "mapGrid";
            this.mapGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.mapGrid.Size = new System.Drawing.Size(287, 262);
            this.mapGrid.TabIndex = 0;
            this.mapGrid.DataError += new DataGridViewDataErrorEventHandler(this.mapGrid_DataError);
            // 
            // ViewColumn
            // 
            this.ViewColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ViewColumn.HeaderText = "View";
            this.ViewColumn.Name = "ViewColumn";
            this.ViewColumn.ReadOnly = true;
            // 
            // SheetColumn
            // 
            this.SheetColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.SheetColumn.HeaderText = "Sheet";
            this.SheetColumn.Name = "SheetColumn";
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.Location = new System.Drawing.Point(140, 280);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "&OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.Location = new System.Drawing.Point(221, 280);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // scaleCheck
            // 
            this.scaleCheck.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.scaleCheck.AutoSize = true;
            this.scaleCheck.Location = new System.Drawing.Point(6, 65);
            this.scaleCheck.Name = "scaleCheck";
            this.scaleCheck.Size = new System.Drawing.Size(53, 17);
            this.scaleCheck.TabIndex = 6;
            this.scaleCheck.Text = "Scale";
            this.scaleCheck.UseVisualStyleBackColor = true;
            // 
            // cropCheck
            // 
            this.cropCheck.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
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
            this.gBPlace.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.gBPlace.Controls.Add(this.scaleCheck);
            this.gBPlace.Controls.Add(this.cropCheck);
            this.gBPlace.Location = new System.Drawing.Point(15, 123);
            this.gBPlace.Name = "gBPlace";
            this.gBPlace.Size = new System.Drawing.Size(284, 111);
            this.gBPlace.TabIndex = 9;
            this.gBPlace.TabStop = false;
            this.gBPlace.Text = "Place view and update";
            this.gBPlace.Visible = false;
            // 
            // gBPlacementMethod
            // 
            this.gBPlacementMethod.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.gBPlacementMethod.Controls.Add(this.rbOriginToOrigin);
            this.gBPlacementMethod.Controls.Add(this.rbCenterToCenter);
            this.gBPlacementMethod.Location = new System.Drawing.Point(15, 197);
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
            this.rbCenterToCenter.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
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
            // ViewSheetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(308, 315);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.mapGrid);
            this.Controls.Add(this.gBPlace);
            this.Controls.Add(this.gBPlacementMethod);
            this.Name = "ViewSheetForm";
            this.ShowIcon = false;
            this.Text = "Views";
            this.Load += new EventHandler(this.ViewSheetForm_Load);
            ((ISupportInitialize)(this.mapGrid)).EndInit();
            this.gBPlace.ResumeLayout(false);
            this.gBPlace.PerformLayout();
            this.gBPlacementMethod.ResumeLayout(false);
            this.gBPlacementMethod.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
