/*
 * Adds a viewport management panel to an element browser grid and runs four Revit workflows that
 * place or replace views on sheets, based on the viewports selected in that grid. InitController
 * must run first. It stores the browser, application and document, builds two group boxes with
 * four buttons, paints the buttons with generated gradient bitmaps, and hooks the grid's selection
 * and context menu events. Grid selection enables or greys out all four buttons together, and
 * PrepareBidBrowserData fills view type, view name and sheet columns for each row. Each click
 * handler opens a SubTransaction and gathers options into a SheetGeneratorInfo, then either
 * commits and closes the host form or rolls back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using BrinoNo.Revit.Extentions.Common;
using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.Revit.Extentions.Common.Forms;
using BrinoNo.Revit.Extentions.Common.Interfaces;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Revit.SmartSheets.Classes;
using BrinoNo.Revit.SmartSheets.Forms;

using BrinoNo.ElementExtentions;

using BrinoNo.ElementUtils;
using BrinoNo.Global;

using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Revit.SmartSheets.Controllers
{
  /// <summary>
  /// Beyond the inherited element handling, it supplies PrepareBidBrowserData for the browser table
  /// and owns the WinForms controls and Revit handles it creates in InitController.
  /// </summary>
  public class ViewportsController : ElementInfoControler4SelectedParameters, IFormModifyElementsGroupingByParametersController, IBidBrowserDataProceeder
  {
    /// <summary>
    /// _uiApp, _document and _elementBrowser stay null until InitController runs, and every event
    /// and click handler below reads them, so none of those handlers may fire before it.
    /// </summary>
    private UIApplication               _uiApp;
    private Autodesk.Revit.DB.Document        _document;
    private ElementBrowser              _elementBrowser;
    /// <summary>
    /// Filled as the last step of InitController from GetViewsAll(false); the click handlers create
    /// their own ViewManager instances and call GetViews(true) or GetViewsAll(true) instead.
    /// </summary>
    private ViewManager                 _viewManager;
    private SortedDictionary<string, ViewInfo> _allViews;

    /// <summary>
    /// The replace tooltip serves both replace buttons; each of the other two tooltips serves one
    /// place button.
    /// </summary>
    private System.Windows.Forms.ToolTip toolTipReplaceViewPorts;
    private System.Windows.Forms.ToolTip toolTipPlaceViewPorts;
    private System.Windows.Forms.ToolTip toolTipPlaceNewViewports;
    /// <summary>
    /// Nesting: the management table holds the replace group in row 0 and the place group in row 1,
    /// and each group holds a one-column table with two buttons.
    /// </summary>
    private TableLayoutPanel tableLayoutPanelViewportsManagment;
    private TableLayoutPanel tableLayoutPanelPlace;
    private TableLayoutPanel tableLayoutPanelReplace;
    private GroupBox groupBoxReplaceViewports;
    private GroupBox groupBoxPlaceViewports;
    private Button buttonUsingSelectedViewports;
    private Button buttonUsingAllViewports;
    private Button buttonPlaceNewViewports;
    private Button buttonPlaceOnExistingSheets;

    /// <summary>
    /// Gradient faces shared by all four buttons and sized once in
    /// CreateBlueAndGreenBitmapsForButtons. Green goes to the place buttons, blue to the replace
    /// buttons, and _bmpDisabled to any disabled button; all five are null if creation failed.
    /// </summary>
    private Bitmap _bmpGreen;
    private Bitmap _bmpGreenHover;
    private Bitmap _bmpBlue;
    private Bitmap _bmpBlueHover;
    private Bitmap _bmpDisabled;

    /// <summary>
    /// Only forwards the parameter file name, grouping file name and element list to the base
    /// class; no control or Revit handle exists until InitController is called.
    /// </summary>
    public ViewportsController(string parametersFileName, string groupingFileName, List<ElementInfoCS> elements)
      : base(parametersFileName, groupingFileName, elements)
    {
    }

    /// <summary>
    /// The browser arrives by ref but is only read. The document is taken from the active UI
    /// document at this moment and kept for all later transactions.
    /// </summary>
    public void InitController(ref ElementBrowser elementBrowser)
    {
      _elementBrowser = elementBrowser;
      _uiApp = _elementBrowser.uiApp;
      _document = _elementBrowser.uiApp.ActiveUIDocument.Document;

      this.tableLayoutPanelViewportsManagment = new System.Windows.Forms.TableLayoutPanel();
      this.tableLayoutPanelReplace = new System.Windows.Forms.TableLayoutPanel();
      this.tableLayoutPanelPlace = new System.Windows.Forms.TableLayoutPanel();
      this.groupBoxPlaceViewports = new System.Windows.Forms.GroupBox();
      this.groupBoxReplaceViewports = new System.Windows.Forms.GroupBox();
      this.buttonUsingAllViewports = new System.Windows.Forms.Button();
      this.buttonUsingSelectedViewports = new System.Windows.Forms.Button();
      this.buttonPlaceNewViewports = new System.Windows.Forms.Button();
      this.buttonPlaceOnExistingSheets = new System.Windows.Forms.Button();
      this.toolTipReplaceViewPorts = new System.Windows.Forms.ToolTip();
      this.toolTipPlaceViewPorts = new System.Windows.Forms.ToolTip();
      this.toolTipPlaceNewViewports = new System.Windows.Forms.ToolTip();
      // Layout is suspended on every container while its properties are set, then resumed and
      // recomputed further down, so sizes are worked out once after all settings are in place.
      this.tableLayoutPanelViewportsManagment.SuspendLayout();
      this.tableLayoutPanelReplace.SuspendLayout();
      this.tableLayoutPanelPlace.SuspendLayout();
      this.groupBoxPlaceViewports.SuspendLayout();
      this.groupBoxReplaceViewports.SuspendLayout();
      // 
      // tableLayoutPanelViewportsManagment
      // 
      this.tableLayoutPanelViewportsManagment.AutoSize = true;
      // AutoSize with GrowAndShrink lets the panel fit its group boxes; Dock Fill makes it fill
      // its grid cell, so the Location and Size given here only apply until it is docked.
      this.tableLayoutPanelViewportsManagment.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanelViewportsManagment.ColumnCount = 1;
      this.tableLayoutPanelViewportsManagment.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanelViewportsManagment.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanelViewportsManagment.Controls.Add(this.groupBoxPlaceViewports, 0, 1);
      this.tableLayoutPanelViewportsManagment.Controls.Add(this.groupBoxReplaceViewports, 0, 0);
      this.tableLayoutPanelViewportsManagment.Location = new System.Drawing.Point(138, 192);
      this.tableLayoutPanelViewportsManagment.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
      this.tableLayoutPanelViewportsManagment.Name = "tableLayoutPanelViewportsManagment";
      this.tableLayoutPanelViewportsManagment.RowCount = 3;
      this.tableLayoutPanelViewportsManagment.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelViewportsManagment.RowStyles.Add(new System.Windows.Forms.RowStyle());
      // The third row is the only percent row, so it takes up any leftover height and keeps the
      // two group boxes packed at the top.
      this.tableLayoutPanelViewportsManagment.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanelViewportsManagment.Size = new System.Drawing.Size(226, 175);
      this.tableLayoutPanelViewportsManagment.TabIndex = 0;
      // 
      // groupBoxPlaceViewports
      // 
      this.groupBoxPlaceViewports.AutoSize = true;
      this.groupBoxPlaceViewports.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.groupBoxPlaceViewports.Controls.Add(this.tableLayoutPanelPlace);
      this.groupBoxPlaceViewports.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxPlaceViewports.Location = new System.Drawing.Point(3, 95);
      // The top margin of 12 separates the place group from the replace group above it.
      this.groupBoxPlaceViewports.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
      this.groupBoxPlaceViewports.Name = "groupBoxPlaceViewports";
      this.groupBoxPlaceViewports.Size = new System.Drawing.Size(220, 77);
      this.groupBoxPlaceViewports.TabIndex = 1;
      this.groupBoxPlaceViewports.TabStop = false;
      this.groupBoxPlaceViewports.Text = Ac.Mui.Localization.GetString("labelPlace");
      // 
      // tableLayoutPanelPlace
      // 
      this.tableLayoutPanelPlace.AutoSize = true;
      this.tableLayoutPanelPlace.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanelPlace.ColumnCount = 1;
      this.tableLayoutPanelPlace.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanelPlace.Controls.Add(this.buttonPlaceNewViewports, 0, 1);
      // The existing-sheets button sits in row 0 and the new-viewports button in row 1, matching
      // their tab indexes 0 and 1.
      this.tableLayoutPanelPlace.Controls.Add(this.buttonPlaceOnExistingSheets, 0, 0);
      this.tableLayoutPanelPlace.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanelPlace.Location = new System.Drawing.Point(3, 16);
      this.tableLayoutPanelPlace.Name = "tableLayoutPanelPlace";
      this.tableLayoutPanelPlace.RowCount = 2;
      this.tableLayoutPanelPlace.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelPlace.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelPlace.Size = new System.Drawing.Size(214, 58);
      this.tableLayoutPanelPlace.TabIndex = 2;
      // 
      // buttonPlaceNewViewports
      // 
      this.buttonPlaceNewViewports.AutoSize = true;
      this.buttonPlaceNewViewports.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.buttonPlaceNewViewports.Dock = System.Windows.Forms.DockStyle.Fill;
      this.buttonPlaceNewViewports.Location = new System.Drawing.Point(3, 32);
      this.buttonPlaceNewViewports.MinimumSize = new System.Drawing.Size(80, 23);
      this.buttonPlaceNewViewports.Name = "buttonPlaceNewViewports";
      this.buttonPlaceNewViewports.Size = new System.Drawing.Size(208, 23);
      this.buttonPlaceNewViewports.TabIndex = 1;
      this.buttonPlaceNewViewports.Text = Ac.Mui.Localization.GetString("miPlaceNewViewPortsOnExistingSheets");
      this.buttonPlaceNewViewports.UseVisualStyleBackColor = true;
      // This button starts the workflow that ends in ViewSheetForm_New.
      this.buttonPlaceNewViewports.Click += new System.EventHandler(this.miProceedViewportsViews2Sheets_Click);
      // 
      // buttonPlaceOnExistingSheets
      // 
      this.buttonPlaceOnExistingSheets.AutoSize = true;
      this.buttonPlaceOnExistingSheets.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.buttonPlaceOnExistingSheets.Dock = System.Windows.Forms.DockStyle.Fill;
      this.buttonPlaceOnExistingSheets.Location = new System.Drawing.Point(3, 3);
      this.buttonPlaceOnExistingSheets.MinimumSize = new System.Drawing.Size(80, 23);
      this.buttonPlaceOnExistingSheets.Name = "buttonPlaceOnExistingSheets";
      this.buttonPlaceOnExistingSheets.Size = new System.Drawing.Size(208, 23);
      this.buttonPlaceOnExistingSheets.TabIndex = 0;
      this.buttonPlaceOnExistingSheets.Text = Ac.Mui.Localization.GetString("miPlaceViewPortsOnExistingSheets");
      this.buttonPlaceOnExistingSheets.UseVisualStyleBackColor = true;
      // This button starts the workflow that maps views to chosen sheets automatically through
      // SheetManager.GetViewsMap.
      this.buttonPlaceOnExistingSheets.Click += new System.EventHandler(this.miProceedViewportsViews_Click);
      // 
      // groupBoxReplaceViewports
      // 
      this.groupBoxReplaceViewports.AutoSize = true;
      this.groupBoxReplaceViewports.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.groupBoxReplaceViewports.Controls.Add(this.tableLayoutPanelReplace);
      this.groupBoxReplaceViewports.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxReplaceViewports.Location = new System.Drawing.Point(3, 3);
      this.groupBoxReplaceViewports.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.groupBoxReplaceViewports.Name = "groupBoxReplaceViewports";
      this.groupBoxReplaceViewports.Size = new System.Drawing.Size(220, 77);
      this.groupBoxReplaceViewports.TabIndex = 0;
      this.groupBoxReplaceViewports.TabStop = false;
      this.groupBoxReplaceViewports.Text = Ac.Mui.Localization.GetString("labelReplace");
      // 
      // tableLayoutPanelReplace
      // 
      this.tableLayoutPanelReplace.AutoSize = true;
      this.tableLayoutPanelReplace.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanelReplace.ColumnCount = 1;
      this.tableLayoutPanelReplace.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanelReplace.Controls.Add(this.buttonUsingAllViewports, 0, 1);
      this.tableLayoutPanelReplace.Controls.Add(this.buttonUsingSelectedViewports, 0, 0);
      this.tableLayoutPanelReplace.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanelReplace.Location = new System.Drawing.Point(3, 16);
      this.tableLayoutPanelReplace.Name = "tableLayoutPanelReplace";
      this.tableLayoutPanelReplace.RowCount = 2;
      this.tableLayoutPanelReplace.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelReplace.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelReplace.Size = new System.Drawing.Size(214, 58);
      this.tableLayoutPanelReplace.TabIndex = 2;
      // 
      // buttonUsingAllViewports
      // 
      this.buttonUsingAllViewports.AutoSize = true;
      this.buttonUsingAllViewports.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.buttonUsingAllViewports.Dock = System.Windows.Forms.DockStyle.Fill;
      this.buttonUsingAllViewports.Location = new System.Drawing.Point(3, 32);
      this.buttonUsingAllViewports.MinimumSize = new System.Drawing.Size(80, 23);
      this.buttonUsingAllViewports.Name = "buttonUsingAllViewports";
      this.buttonUsingAllViewports.Size = new System.Drawing.Size(208, 23);
      this.buttonUsingAllViewports.TabIndex = 1;
      this.buttonUsingAllViewports.Text = Ac.Mui.Localization.GetString("miReplaceViewportsUsingAllViewports");
      this.buttonUsingAllViewports.UseVisualStyleBackColor = true;
      // This button starts the replace workflow that offers every view from GetViews(true) through
      // FormViewAllMapping.
      this.buttonUsingAllViewports.Click += new System.EventHandler(this.miProceedViewportsByAllViews_Click);
      // 
      // buttonUsingSelectedViewports
      // 
      this.buttonUsingSelectedViewports.AutoSize = true;
      this.buttonUsingSelectedViewports.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.buttonUsingSelectedViewports.Dock = System.Windows.Forms.DockStyle.Fill;
      this.buttonUsingSelectedViewports.Location = new System.Drawing.Point(3, 3);
      this.buttonUsingSelectedViewports.MinimumSize = new System.Drawing.Size(80, 23);
      this.buttonUsingSelectedViewports.Name = "buttonUsingSelectedViewports";
      this.buttonUsingSelectedViewports.Size = new System.Drawing.Size(208, 23);
      this.buttonUsingSelectedViewports.TabIndex = 0;
      this.buttonUsingSelectedViewports.Text = Ac.Mui.Localization.GetString("miReplaceViewportsUsingSelectedViewports");
      this.buttonUsingSelectedViewports.UseVisualStyleBackColor = true;
      // This button starts the replace workflow, in which SelectViews is limited to as many views
      // as there are selected viewports.
      this.buttonUsingSelectedViewports.Click += new System.EventHandler(this.miProceedViewportsBySelection_Click);
      // 
      // toolTipReplaceViewPorts
      // 
      this.toolTipReplaceViewPorts.AutomaticDelay = 200;
      this.toolTipReplaceViewPorts.AutoPopDelay = 10000;
      this.toolTipReplaceViewPorts.InitialDelay = 200;
      this.toolTipReplaceViewPorts.ReshowDelay = 40;
      this.toolTipReplaceViewPorts.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
      // 
      // toolTipPlaceViewPorts
      // 
      this.toolTipPlaceViewPorts.AutomaticDelay = 200;
      this.toolTipPlaceViewPorts.AutoPopDelay = 10000;
      this.toolTipPlaceViewPorts.InitialDelay = 200;
      this.toolTipPlaceViewPorts.ReshowDelay = 40;
      this.toolTipPlaceViewPorts.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
      // 
      // toolTipPlaceNewViewports
      // 
      this.toolTipPlaceNewViewports.AutomaticDelay = 200;
      this.toolTipPlaceNewViewports.AutoPopDelay = 10000;
      this.toolTipPlaceNewViewports.InitialDelay = 200;
      this.toolTipPlaceNewViewports.ReshowDelay = 40;
      this.toolTipPlaceNewViewports.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
      // Each container resumes without an immediate layout pass and then gets an explicit
      // PerformLayout, so auto sizes are computed before the bitmaps are sized from one of these
      // buttons below.
      this.tableLayoutPanelViewportsManagment.ResumeLayout(false);
      this.tableLayoutPanelViewportsManagment.PerformLayout();
      this.groupBoxPlaceViewports.ResumeLayout(false);
      this.groupBoxPlaceViewports.PerformLayout();
      this.tableLayoutPanelPlace.ResumeLayout(false);
      this.tableLayoutPanelPlace.PerformLayout();
      this.groupBoxReplaceViewports.ResumeLayout(false);
      this.groupBoxReplaceViewports.PerformLayout();
      this.tableLayoutPanelReplace.ResumeLayout(false);
      this.tableLayoutPanelReplace.PerformLayout();


      // Places the whole panel in column 1, row 0 of the browser's grid table.
      _elementBrowser.bidBrowser.tableLayoutPanelGrid.Controls.Add(this.tableLayoutPanelViewportsManagment, 1, 0);

      // Both replace buttons show the same title and description text.
      this.toolTipReplaceViewPorts.ToolTipTitle = Ac.Mui.Localization.GetString("miReplaceViewports");
      this.toolTipReplaceViewPorts.SetToolTip(this.buttonUsingAllViewports, Ac.Mui.Localization.GetString("toolTipDescriptionReplaceViewports"));
      this.toolTipReplaceViewPorts.SetToolTip(this.buttonUsingSelectedViewports, Ac.Mui.Localization.GetString("toolTipDescriptionReplaceViewports"));

      this.toolTipPlaceViewPorts.ToolTipTitle = Ac.Mui.Localization.GetString("miPlaceViewPortsOnExistingSheets");
      this.toolTipPlaceViewPorts.SetToolTip(this.buttonPlaceOnExistingSheets, Ac.Mui.Localization.GetString("toolTipDescriptionPlaceViewportsonExistingSheets"));

      this.toolTipPlaceNewViewports.ToolTipTitle = Ac.Mui.Localization.GetString("miPlaceNewViewPortsOnExistingSheets");
      this.toolTipPlaceNewViewports.SetToolTip(this.buttonPlaceNewViewports, Ac.Mui.Localization.GetString("toolTipDescriptionPlaceNewViewportsonExistingSheets"));

      // Flat style with white text lets the background image act as the button face;
      // EnableViewportsManagmentButtons switches the text to LightGray while the buttons are
      // disabled.
      this.buttonUsingAllViewports.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonUsingAllViewports.ForeColor = Color.White;

      this.buttonUsingSelectedViewports.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonUsingSelectedViewports.ForeColor = Color.White;

      this.buttonPlaceOnExistingSheets.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonPlaceOnExistingSheets.ForeColor = Color.White;

      this.buttonPlaceNewViewports.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonPlaceNewViewports.ForeColor = Color.White;

      // All five bitmaps take this one button's current width and height, and the same image
      // objects are reused on all four buttons.
      CreateBlueAndGreenBitmapsForButtons(this.buttonPlaceNewViewports.Width, this.buttonPlaceNewViewports.Height);
      // _bmpDisabled is created last, and the catch nulls all five, so a non-null value means
      // every bitmap exists. When creation failed, the buttons keep the flat style and white text
      // with no image and no hover swapping.
      if (_bmpDisabled != null)
      {
        if((_bmpGreen!= null) && (_bmpGreenHover!=null))
        {
          this.buttonPlaceOnExistingSheets.BackgroundImage = _bmpGreen;
          this.buttonPlaceNewViewports    .BackgroundImage = _bmpGreen;

          // Hover handlers are attached only when their images exist, so a swap never assigns a
          // null background.
          this.buttonPlaceOnExistingSheets.MouseHover += new System.EventHandler(this.buttonPlaceOnExistingSheets_MouseHover);
          this.buttonPlaceOnExistingSheets.MouseLeave += new System.EventHandler(this.buttonPlaceOnExistingSheets_MouseLeave);
          this.buttonPlaceNewViewports    .MouseHover += new System.EventHandler(this.buttonPlaceNewViewports_MouseHover);
          this.buttonPlaceNewViewports    .MouseLeave += new System.EventHandler(this.buttonPlaceNewViewports_MouseLeave);
        }

        if ((_bmpBlue != null) && (_bmpBlueHover != null))
        {
          this.buttonUsingAllViewports     .BackgroundImage = _bmpBlue;
          this.buttonUsingSelectedViewports.BackgroundImage= _bmpBlue;

          this.buttonUsingAllViewports     .MouseHover+=new System.EventHandler(this.buttonUsingAllViewports_MouseHover);
          this.buttonUsingAllViewports     .MouseLeave+=new System.EventHandler(this.buttonUsingAllViewports_MouseLeave);
          this.buttonUsingSelectedViewports.MouseHover+=new System.EventHandler(this.buttonUsingSelectedViewports_MouseHover);
          this.buttonUsingSelectedViewports.MouseLeave+=new System.EventHandler(this.buttonUsingSelectedViewports_MouseLeave);
        }
      }

      // The selection hook drives the enabled state of all four buttons; the menu hook hides an
      // item each time the grid's context menu opens.
      _elementBrowser.bidBrowser.GridContextMenu.Opening += new CancelEventHandler(this.GridContextMenu_Opening);
      _elementBrowser.bidBrowser.dataGridView.SelectionChanged += new EventHandler(dataGridView_SelectionChanged);

      _viewManager = new ViewManager();
      _allViews = _viewManager.GetViewsAll(false);
    }

    /// <summary>
    /// Swaps to the lighter hover gradient only while the button is enabled, so a disabled button
    /// keeps its grey face; any exception is ignored.
    /// </summary>
    private void buttonPlaceOnExistingSheets_MouseHover(object sender, System.EventArgs e)
    {
      try
      {
        if (buttonPlaceOnExistingSheets.Enabled)
        {
          buttonPlaceOnExistingSheets.BackgroundImage = _bmpGreenHover;
        }
      }catch{}
    }
    /// <summary>
    /// Restores the normal green face on leave. The Enabled check matches the hover handler, so the
    /// grey disabled face is not overwritten.
    /// </summary>
    private void buttonPlaceOnExistingSheets_MouseLeave(object sender, System.EventArgs e)
    {
      try
      {
        if (buttonPlaceOnExistingSheets.Enabled)
        {
          buttonPlaceOnExistingSheets.BackgroundImage = _bmpGreen;
        }
      }catch{}
    }

    /// <summary>
    /// Same hover swap as above, for the new-viewports button.
    /// </summary>
    private void buttonPlaceNewViewports_MouseHover(object sender, System.EventArgs e)
    {
      try
      {
        if (buttonPlaceNewViewports.Enabled)
        {
          buttonPlaceNewViewports.BackgroundImage = _bmpGreenHover;
        }
      }
      catch { }
    }
    /// <summary>
    /// Restores the green face of the new-viewports button only while it is enabled.
    /// </summary>
    private void buttonPlaceNewViewports_MouseLeave(object sender, System.EventArgs e)
    {
      try
      {
        if (buttonPlaceNewViewports.Enabled)
        {
          buttonPlaceNewViewports.BackgroundImage = _bmpGreen;
        }
      }
      catch { }
    }
    /// <summary>
    /// Hover swap to the lighter blue face for the all-views replace button, only while it is
    /// enabled.
    /// </summary>
    private void buttonUsingAllViewports_MouseHover(object sender, System.EventArgs e)
    {
      try
      {
        if (buttonUsingAllViewports.Enabled)
        {
          buttonUsingAllViewports.BackgroundImage = _bmpBlueHover;
        }
      }
      catch { }
    }
    /// <summary>
    /// Restores the normal blue face on leave, leaving a disabled button grey.
    /// </summary>
    private void buttonUsingAllViewports_MouseLeave(object sender, System.EventArgs e)
    {
      try
      {
        if (buttonUsingAllViewports.Enabled)
        {
          buttonUsingAllViewports.BackgroundImage = _bmpBlue;
        }
      }
      catch { }
    }
    /// <summary>
    /// Hover swap to the lighter blue face for the selected-views replace button, only while it is
    /// enabled.
    /// </summary>
    private void buttonUsingSelectedViewports_MouseHover(object sender, System.EventArgs e)
    {
      try
      {
        if (buttonUsingSelectedViewports.Enabled)
        {
          buttonUsingSelectedViewports.BackgroundImage = _bmpBlueHover;
        }
      }
      catch { }
    }
    /// <summary>
    /// Restores the normal blue face of the selected-views replace button only while it is enabled.
    /// </summary>
    private void buttonUsingSelectedViewports_MouseLeave(object sender, System.EventArgs e)
    {
      try
      {
        if (buttonUsingSelectedViewports.Enabled)
        {
          buttonUsingSelectedViewports.BackgroundImage = _bmpBlue;
        }
      }
      catch { }
    }

    /// <summary>
    /// Draws five images of width by height, each filled by a vertical LinearGradientBrush that
    /// runs from its first colour at the top to its second at the bottom. A width or height of 0
    /// makes the Bitmap constructor throw; control then lands in the catch, which leaves all five
    /// null.
    /// </summary>
    private void CreateBlueAndGreenBitmapsForButtons(int width, int height)
    {
      try
      {
        // Green normal face: (0,180,0) at the top fading to (0,80,0) at the bottom.
        _bmpGreen = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(_bmpGreen))
        {
          Rectangle rect = new Rectangle(0, 0, _bmpGreen.Width, _bmpGreen.Height);
          using (LinearGradientBrush gradBrush = new LinearGradientBrush(rect, Color.FromArgb(0, 180, 0), Color.FromArgb(0, 80, 0), LinearGradientMode.Vertical))
          {
            g.FillRectangle(gradBrush, rect);
          }
        }
        // The hover variant adds 20 to the green channel of both stops, (0,200,0) to (0,100,0), so
        // the face brightens while the pointer rests on it.
        _bmpGreenHover = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(_bmpGreenHover))
        {
          Rectangle rect = new Rectangle(0, 0, _bmpGreenHover.Width, _bmpGreenHover.Height);
          using (LinearGradientBrush gradBrush = new LinearGradientBrush(rect, Color.FromArgb(0, 200, 0), Color.FromArgb(0, 100, 0), LinearGradientMode.Vertical))
          {
            g.FillRectangle(gradBrush, rect);
          }
        }

        // Blue normal face runs from (40,140,240) down to (5,40,75); the hover version below lifts
        // each stop, for example red 40 to 60 and blue 240 to 250 at the top.
        _bmpBlue = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(_bmpBlue))
        {
          Rectangle rect = new Rectangle(0, 0, _bmpBlue.Width, _bmpBlue.Height);
          using (LinearGradientBrush gradBrush = new LinearGradientBrush(rect, Color.FromArgb(40, 140, 240), Color.FromArgb(5, 40, 75), LinearGradientMode.Vertical))
          {
            g.FillRectangle(gradBrush, rect);
          }
        }
        _bmpBlueHover = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(_bmpBlueHover))
        {
          Rectangle rect = new Rectangle(0, 0, _bmpBlueHover.Width, _bmpBlueHover.Height);
          using (LinearGradientBrush gradBrush = new LinearGradientBrush(rect, Color.FromArgb(60, 160, 250), Color.FromArgb(25,60, 95), LinearGradientMode.Vertical))
          {
            g.FillRectangle(gradBrush, rect);
          }
        }

        // Both stops are (224,224,224), so the disabled image is a flat light grey even though a
        // gradient brush draws it.
        _bmpDisabled = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(_bmpDisabled))
        {
          Rectangle rect = new Rectangle(0, 0, _bmpDisabled.Width, _bmpDisabled.Height);
          using (LinearGradientBrush gradBrush = new LinearGradientBrush(rect, Color.FromArgb(224, 224, 224), Color.FromArgb(224, 224, 224), LinearGradientMode.Vertical))
          {
            g.FillRectangle(gradBrush, rect);
          }
        }
      }
      catch
      {
        // Nulling all five, including ones already built, is what lets InitController and
        // EnableViewportsManagmentButtons treat a non-null _bmpDisabled as proof that the whole
        // set exists.
        this._bmpBlue = null;
        this._bmpBlueHover = null;
        this._bmpGreen = null;
        this._bmpGreenHover = null;
        this._bmpDisabled = null;
      }
    }

    /// <summary>
    /// Runs on every grid selection change. The buttons are first enabled, then disabled again when
    /// the browser returns a null or empty list; for example, clearing the selection gives a count
    /// of 0, so all four turn grey.
    /// </summary>
    protected virtual void dataGridView_SelectionChanged(object sender, EventArgs e)
    {
      this.EnableViewportsManagmentButtons(true);
      List<ElementInfoCS> selectedViewportList = _elementBrowser.GetSelectedElementInfoCSList();

      if ((selectedViewportList !=null) && (selectedViewportList.Count >0))
      {
      }
      else
      {
        this.EnableViewportsManagmentButtons(false);
      }
    }
    /// <summary>
    /// All four buttons always share one state. Faces and text colours change only when the bitmaps
    /// exist; otherwise only Enabled changes. Enabling resets each button to its normal, non-hover
    /// face even if the pointer is over it.
    /// </summary>
    private void EnableViewportsManagmentButtons(bool enable)
    {
      this.buttonPlaceNewViewports    .Enabled = enable;
      this.buttonPlaceOnExistingSheets.Enabled = enable;
      this.buttonUsingAllViewports    .Enabled = enable;
      this.buttonUsingSelectedViewports.Enabled = enable;

      if (_bmpDisabled != null)
      {
        if (enable)
        {
          this.buttonPlaceNewViewports.BackgroundImage = _bmpGreen;
          this.buttonPlaceNewViewports.ForeColor = Color.White;

          this.buttonPlaceOnExistingSheets.BackgroundImage = _bmpGreen;
          this.buttonPlaceOnExistingSheets.ForeColor = Color.White;

          this.buttonUsingAllViewports.BackgroundImage = _bmpBlue;
          this.buttonUsingAllViewports.ForeColor = Color.White;

          this.buttonUsingSelectedViewports.BackgroundImage = _bmpBlue;
          this.buttonUsingSelectedViewports.ForeColor = Color.White;
        }
        else
        {
          this.buttonPlaceNewViewports.BackgroundImage = _bmpDisabled;
          this.buttonPlaceNewViewports.ForeColor = Color.LightGray;

          this.buttonPlaceOnExistingSheets.BackgroundImage = _bmpDisabled;
          this.buttonPlaceOnExistingSheets.ForeColor = Color.LightGray;

          this.buttonUsingAllViewports.BackgroundImage = _bmpDisabled;
          this.buttonUsingAllViewports.ForeColor = Color.LightGray;

          this.buttonUsingSelectedViewports.BackgroundImage = _bmpDisabled;
          this.buttonUsingSelectedViewports.ForeColor = Color.LightGray;
        }
      }
    }

    /// <summary>
    /// Looks up the item named menuItemRefreshView each time the grid context menu opens and hides
    /// it. A sender that is not a ContextMenuStrip, or a missing item, is skipped, and any
    /// exception is ignored so the menu still opens.
    /// </summary>
    protected virtual void GridContextMenu_Opening(object sender, CancelEventArgs e)
    {
      List<ElementInfoCS> selectedViewportList = _elementBrowser.GetSelectedElementInfoCSList();
      try
      {
        ContextMenuStrip gridContextMenu = sender as ContextMenuStrip;
        if (gridContextMenu != null)
        {
          ToolStripItem refreshViewMenuItem = gridContextMenu.Items["menuItemRefreshView"];
          if (refreshViewMenuItem != null)
          {
            refreshViewMenuItem.Visible = false;
          }
        }
      }
      catch { }
    }

    /// <summary>
    /// Clears the Revit selection in the active document; each click handler calls this right
    /// before closing the host form after a commit.
    /// </summary>
    private void RefreshSelection()
    {
      SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
    }

    /// <summary>
    /// Builds three boolean parameters (scale, crop, origin-to-origin), each defaulting to false,
    /// and shows them in FormRuleParameters. On OK the choices are written into config; on any
    /// other result config is left as passed in. The dialog result is returned for the caller to
    /// check.
    /// </summary>
    public static DialogResult GetRuleParametersViewportsSheets(ref SheetGeneratorInfo config)
    {
      RuleParameterSet ruleParametersSet = null;
      {
        ruleParametersSet = new RuleParameterSet();
        // SerializationName binds this set to
        // GlobalConstantsSS.RuleParameterSetName_ViewportsSheets, and 150 is the caption width
        // given to the form.
        ruleParametersSet.SerializationName = GlobalConstantsSS.RuleParameterSetName_ViewportsSheets;
        ruleParametersSet.CaptionWidth = 150;
        ruleParametersSet.RuleParameters = new List<RuleParameter>();


        RuleParameter rpScale = new RuleParameter();
        rpScale.Name = GlobalConstantsSS.RuleParameterName_Scale;
        rpScale.Caption = Ac.Mui.Localization.GetString("_Scale");
        rpScale.ValueString = Convert.ToString(false);
        rpScale.SetDataType(typeof(bool));
        ruleParametersSet.RuleParameters.Add(rpScale);

        RuleParameter rpCrop = new RuleParameter();
        rpCrop.Name = GlobalConstantsSS.RuleParameterName_Crop;
        rpCrop.Caption = Ac.Mui.Localization.GetString("_Crop");
        rpCrop.ValueString = Convert.ToString(false);
        rpCrop.SetDataType(typeof(bool));
        ruleParametersSet.RuleParameters.Add(rpCrop);

        RuleParameter rpPlacementMethodOrigin = new RuleParameter();
        rpPlacementMethodOrigin.Name = GlobalConstantsSS.RuleParameterName_PlacementMethodOrigin;
        rpPlacementMethodOrigin.Caption = Ac.Mui.Localization.GetString("CreateSheetsSettings_rbOriginToOrigin");
        rpPlacementMethodOrigin.ValueString =  Convert.ToString(false);
        rpPlacementMethodOrigin.SetDataType(typeof(bool));
        ruleParametersSet.RuleParameters.Add(rpPlacementMethodOrigin);
      }

      String caption = Ac.Mui.Localization.GetString("CreateSheetsSettings");
      FormRuleParameters frm_config = new FormRuleParameters(ruleParametersSet, caption, false, null);
      frm_config.ShowDialog();
      if (frm_config.DialogResult == DialogResult.OK)
      {
        // CenterToCenter is always the negation of OriginToOrigin, so exactly one placement mode
        // is set: leaving origin-to-origin unchecked gives center-to-center. DeleteViewport is
        // always forced to false on this path.
        config.OriginToOrigin           = frm_config.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_PlacementMethodOrigin);
        config.CenterToCenter           = !config.OriginToOrigin;
        config.Crop                     = frm_config.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_Crop);
        config.Scale                    = frm_config.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_Scale);
        config.DeleteViewport           = false;
      }
      return frm_config.DialogResult;
    }

    #region IDataGetProviderCS

    /// <summary>
    /// Adds derived columns to the browser table. The localized view type name is registered in
    /// allParameters, as string storage under key _ViewType, and in the DataTable only when
    /// missing, so repeated calls add no duplicates.
    /// </summary>
    public void PrepareBidBrowserData(DataTable dataTable, ref Dictionary<string, ParameterInfo> allParameters)
    {
      string pn_ViewTypeName = Ac.Mui.Localization.GetString("_ViewType");
      if (!allParameters.ContainsKey(pn_ViewTypeName))
      {
        allParameters.Add(pn_ViewTypeName, new ParameterInfo(pn_ViewTypeName, StorageType.String, "_ViewType"));
      }

      if (!dataTable.Columns.Contains(pn_ViewTypeName))
      {
        dataTable.Columns.Add(pn_ViewTypeName);
      }

      // Each row carries its ElementInfoCS in the hidden column
      // GlobalConstantsSS.ColumnName_ZALTEZAElementHid. Rows for which ViewManager.GetView1 yields
      // no view are left untouched, and an exception in one row is swallowed so later rows are
      // still filled.
      foreach (System.Data.DataRow dataRow in dataTable.Rows)
      {
        try
        {
          ElementInfoCS elementInfoCS = dataRow[GlobalConstantsSS.ColumnName_ZALTEZAElementHid] as ElementInfoCS;
          Autodesk.Revit.DB.View viewportView = ViewManager.GetView1(elementInfoCS.Element);
          if (viewportView != null)
          {
            // The view type is written only while the cell is still DBNull, so a value already in
            // the table is kept.
            if (dataRow[pn_ViewTypeName] is DBNull)
            {
              string typeOfView = BrinoNo.ElementUtils.ParameterUtilsAc.GetParameterValue(viewportView, Autodesk.Revit.DB.BuiltInParameter.VIEW_TYPE).ToString();
              dataRow[pn_ViewTypeName] = typeOfView;
            }

            System.Data.DataRow row = dataRow;

            // Column names come from LabelUtils.GetLabelFor, which returns Revit's label for each
            // built-in parameter in the current UI language, not fixed English text.
            string parameterName_SheetName = LabelUtils.GetLabelFor(BuiltInParameter.SHEET_NAME);
            string parameterName_SheetNumber = LabelUtils.GetLabelFor(BuiltInParameter.SHEET_NUMBER);
            string parameterName_ViewName = LabelUtils.GetLabelFor(BuiltInParameter.VIEW_NAME);

            // The view name column takes the name of the view the viewport shows, not the viewport
            // element's own name.
            SetDataRowValue(ref row, viewportView.Name, parameterName_ViewName);

            //Get View (Sheet) with current viewport
            ViewSheet viewSheet = SheetManager.GetSheet1(elementInfoCS.Element);
            // Sheet name and number are written only when SheetManager.GetSheet1 finds a sheet for
            // the viewport; otherwise those cells keep whatever they held.
            if (viewSheet != null)
            {
              SetDataRowValue(ref row, viewSheet.Name, parameterName_SheetName);
              SetDataRowValue(ref row, viewSheet.SheetNumber, parameterName_SheetNumber);
            }
          }
        }
        catch (Exception)
        {
        }
      }
      GC.Collect();
    }
    /// <summary>
    /// Writes the value only into an empty (DBNull) cell, so existing values win. If the table has
    /// no column called parameterName, the DataRow indexer throws, the exception is ignored, and
    /// the value is dropped. The row is changed in place through its indexer.
    /// </summary>
    private static void SetDataRowValue(ref System.Data.DataRow dr, string value, string parameterName)
    {
      try
      {
        if (dr[parameterName] is DBNull)
        {
          dr[parameterName] = value;
        }
      }
      catch (Exception)
      {
      }
    }

    #endregion IDataGetProviderCS

    /// <summary>
    /// Workflow behind the new-viewports button. It starts logging and a SubTransaction, asks for
    /// rule parameters, and lets the user pick views with no count limit (-1) from the selected
    /// viewports. It then opens ViewSheetForm_New with config and two view sets. No PlaceViews call
    /// appears here; the last dialog's OK decides between commit and rollback.
    /// </summary>
    private void miProceedViewportsViews2Sheets_Click(object sender, System.EventArgs e)
    {
      // dialogResult starts as Cancel and is overwritten by each dialog in turn, so leaving at any
      // step before the final OK rolls the SubTransaction back.
      System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.DialogResult.Cancel;
      SubTransaction trans = null;
      try
      {
        // Logger and the SheetManager silent and logging flags are set before the first dialog and
        // are switched back only on the OK path below.
        Logger.Init(false, false, false);
        SheetManager.Silent = true;
        SheetManager.Logging = true;
        // The SubTransaction groups every model change made during the dialogs so one RollBack
        // undoes them together; the Revit API lets it start only while an outer Transaction is
        // open on the document.
        trans = new SubTransaction(_document);
        trans.Start();

        SheetGeneratorInfo config = new SheetGeneratorInfo();
        RuleParameterSet ruleParametersSet;
        dialogResult = UtilitiesSS.GetRuleParameters(ref config, out ruleParametersSet, null);
        if (dialogResult == System.Windows.Forms.DialogResult.OK)
        {

          List<ElementInfoCS> selectedViewportList = _elementBrowser.GetSelectedElementInfoCSList();

          dialogResult =UtilitiesSS.SelectViews(ref config, -1, selectedViewportList, true);

          if (dialogResult == DialogResult.OK)
          {
            // Two view dictionaries are built for the mapping form, and the selection is read
            // again to fill TemplateViewports with the viewport elements in the order the browser
            // returns them.
            SortedDictionary<string, ViewInfo> viewsAll = new ViewManager().GetViewsAll(true);
            SortedDictionary<string, ViewInfo> views = new ViewManager().GetViews(true);
            config.TemplateViewports = new System.Collections.Generic.List<Autodesk.Revit.DB.Element>();

            List<ElementInfoCS> selectedElementInfoCSList = _elementBrowser.GetSelectedElementInfoCSList();
            foreach (ElementInfoCS viewport in selectedElementInfoCSList)
            {
              config.TemplateViewports.Add(viewport.Element);
            }

            ViewSheetForm_New form_ViewsMapping = new ViewSheetForm_New(config, views, viewsAll);
            dialogResult = form_ViewsMapping.ShowDialog();
          }
        }

        // On OK the log is shown and disposed, the SheetManager flags are reset, and the changes
        // are committed and regenerated. The host form then closes with EC_NORMAL after the Revit
        // selection is cleared.
        if (dialogResult == DialogResult.OK)
        {
          Logger.Show(true);
          Logger.Dispose();
          SheetManager.Silent = false;
          SheetManager.Logging = false;
          trans.Commit();
          _document.Regenerate();

          // FindForm returns the form that hosts the browser; if that form is not a
          // FormModifyElementsGroupingByParameters, the commit still stands but nothing is closed.
          FormModifyElementsGroupingByParameters frm = (_elementBrowser.FindForm() as FormModifyElementsGroupingByParameters);
          if (frm != null)
          {
            frm.ExitCode = BrinoNo.Global.FormExitCodes.EC_NORMAL;
            RefreshSelection();
            frm.Close();
          }
        }
        else
        {
          trans.RollBack();
        }
      }
      catch (Exception)
      {
        // Only a SubTransaction still in the Started state can be rolled back; after Commit or
        // RollBack its status has changed, so this check prevents a second end call.
        if (trans.GetStatus() == TransactionStatus.Started)
        {
          trans.RollBack();
        }
      }
    }

    /// <summary>
    /// Replace workflow for the selected viewports. SelectViews is capped at the number of selected
    /// viewports. A DeleteViewport option is then loaded, asked together with the other rule
    /// parameters, and saved back. Each selected viewport becomes a ViewInfo, FormViewMapping pairs
    /// them with replacement views, and SheetManager.PlaceViews applies the resulting map.
    /// </summary>
    private void miProceedViewportsBySelection_Click(object sender, EventArgs e)
    {
      ToolStripMenuItem selectedMenuItem = sender as ToolStripMenuItem;

      SheetGeneratorInfo config = new SheetGeneratorInfo();

      System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.DialogResult.Cancel;
      SubTransaction trans = null;
      try
      {
        trans = new SubTransaction(_document);
        trans.Start();

        List<ElementInfoCS> selectedViewportList = _elementBrowser.GetSelectedElementInfoCSList();

        dialogResult =UtilitiesSS.SelectViews(ref config, selectedViewportList.Count, selectedViewportList, true);
        if (dialogResult == System.Windows.Forms.DialogResult.OK)
        {
          // When Init yields null, a fresh set with a single DeleteViewport entry defaulting to
          // false is built in its place.
          RuleParameterSet rpDelete = RuleParameterSet.Init(GlobalConstantsSS.RuleParameterSetName_DeleteViewport);
          if (rpDelete == null)
          {
            rpDelete = new RuleParameterSet();
            rpDelete.RuleParameters = new List<RuleParameter>();
            RuleParameter rpDeleteViewport = new RuleParameter();
            rpDeleteViewport.Name = GlobalConstantsSS.RuleParameterName_DeleteViewport;
            rpDeleteViewport.Caption = Ac.Mui.Localization.GetString("_DeleteViewport");
            rpDeleteViewport.ValueString = Convert.ToString(false);
            rpDeleteViewport.SetDataType(typeof(bool));
            rpDelete.RuleParameters.Add(rpDeleteViewport);
          }

          RuleParameterSet ruleParametersSet = null;

          dialogResult = UtilitiesSS.GetRuleParameters(ref config, out ruleParametersSet, rpDelete);
          if (dialogResult == System.Windows.Forms.DialogResult.OK)
          {
            // Only the DeleteViewport value is serialized under its set name, which is what Init
            // reads on a later run. config.DeleteViewport then carries the choice to PlaceViews.
            RuleParameterSet.Serialize(GlobalConstantsSS.RuleParameterSetName_DeleteViewport, ruleParametersSet, new string[] { GlobalConstantsSS.RuleParameterName_DeleteViewport });
            config.DeleteViewport = ruleParametersSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_DeleteViewport);

            // viewsAll is used to resolve each viewport's view, while the views dictionary is the
            // one handed to PlaceViews.
            SortedDictionary<string, ViewInfo> viewsAll = new ViewManager().GetViewsAll(true);
            SortedDictionary<string, ViewInfo> views = new ViewManager().GetViews(true);

            List<ViewInfo> viewsInfo = new List<ViewInfo>();


            config.TemplateViewports = new System.Collections.Generic.List<Autodesk.Revit.DB.Element>();
            // TemplateViewports receives every selected viewport, but viewsInfo receives only
            // those whose view yields a non-null ViewInfo, so the two lists can differ in length.
            foreach (ElementInfoCS viewport in selectedViewportList)
            {
              config.TemplateViewports.Add(viewport.Element);
              View viewportView = ViewManager.GetView(viewport.Element, viewsAll, true);

              ViewInfo viewInfo = ViewManager.GetInfo(viewportView);
              if (viewInfo !=null)
              {
                viewsInfo.Add(viewInfo);
              }
            }
            FormViewMapping frmViewMapping = new FormViewMapping(viewsInfo, config, true);
            dialogResult = frmViewMapping.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
              config.ViewMap = frmViewMapping.ViewMap;
              {
                Logger.Init(false, false, false);
                SheetManager.Silent = true;
                SheetManager.Logging = true;
                // PlaceViews receives config by ref, now holding ViewMap, TemplateViewports and
                // DeleteViewport. Silent and logging modes are on only around this call, and the
                // log is shown right after it.
                SheetManager.PlaceViews(ref config, views, true, true);
                Logger.Show(true);
                Logger.Dispose();
                SheetManager.Silent = false;
                SheetManager.Logging = false;
              }
            }
          }
        }

        // Any result other than OK, from any of the three dialogs, rolls back every change made
        // since Start.
        if (dialogResult == DialogResult.OK)
        {
          trans.Commit();
          _document.Regenerate();
          FormModifyElementsGroupingByParameters frm = (_elementBrowser.FindForm() as FormModifyElementsGroupingByParameters);
          if (frm != null)
          {
            frm.ExitCode = BrinoNo.Global.FormExitCodes.EC_NORMAL;
            RefreshSelection();
            frm.Close();
          }
        }
        else
        {
          trans.RollBack();
        }
      }
      catch (Exception)
      {
        if (trans.GetStatus() == TransactionStatus.Started)
        {
          trans.RollBack();
        }
      }
    }

    /// <summary>
    /// Replace workflow offering all views, with no SelectViews step. After the rule parameters and
    /// the DeleteViewport option, the selected viewports become ViewInfos and every view from
    /// GetViews(true) goes into config.Views. FormViewAllMapping builds the map that PlaceViews
    /// applies.
    /// </summary>
    private void miProceedViewportsByAllViews_Click(object sender, System.EventArgs e)
    {
      System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.DialogResult.Cancel;
      SubTransaction trans = null;
      try
      {
        trans = new SubTransaction(_document);
        trans.Start();
        // The selection is read once, before any dialog, and feeds both TemplateViewports and the
        // source ViewInfos.
        List<ElementInfoCS> selectedViewportList = _elementBrowser.GetSelectedElementInfoCSList();

        SheetGeneratorInfo config = new SheetGeneratorInfo();

        // Same load-or-build of the DeleteViewport option as in the selection workflow, with a
        // default of false.
        RuleParameterSet rpDelete = RuleParameterSet.Init(GlobalConstantsSS.RuleParameterSetName_DeleteViewport);
        if (rpDelete == null)
        {
          rpDelete = new RuleParameterSet();
          rpDelete.RuleParameters = new List<RuleParameter>();
          RuleParameter rpDeleteViewport = new RuleParameter();
          rpDeleteViewport.Name = GlobalConstantsSS.RuleParameterName_DeleteViewport;
          rpDeleteViewport.Caption = Ac.Mui.Localization.GetString("_DeleteViewport");
          rpDeleteViewport.ValueString = Convert.ToString(false);
          rpDeleteViewport.SetDataType(typeof(bool));
          rpDelete.RuleParameters.Add(rpDeleteViewport);

        }
        RuleParameterSet ruleParametersSet = null;
        dialogResult = UtilitiesSS.GetRuleParameters(ref config, out ruleParametersSet, rpDelete);
        if (dialogResult == System.Windows.Forms.DialogResult.OK)
        {
          RuleParameterSet.Serialize(GlobalConstantsSS.RuleParameterSetName_DeleteViewport, ruleParametersSet, new string[] { GlobalConstantsSS.RuleParameterName_DeleteViewport });
          config.DeleteViewport = ruleParametersSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_DeleteViewport);
          SortedDictionary<string, ViewInfo> views = new ViewManager().GetViews(true);
          List<ViewInfo> viewsInfo = new List<ViewInfo>();

          config.TemplateViewports = new System.Collections.Generic.List<Autodesk.Revit.DB.Element>();
          foreach (ElementInfoCS viewport in selectedViewportList)
          {
            config.TemplateViewports.Add(viewport.Element);
            // Unlike the selection workflow, each viewport's view is looked up in the same views
            // dictionary that PlaceViews later receives.
            View viewportView = ViewManager.GetView(viewport.Element, views, true);
            ViewInfo viewInfo = ViewManager.GetInfo(viewportView);
            if (viewInfo != null)
            {
              viewsInfo.Add(viewInfo);
            }
          }

          // config.Views receives every entry of views in the dictionary's sorted key order.
          config.Views = new System.Collections.Generic.List<ViewInfo>();
          foreach(System.Collections.Generic.KeyValuePair<string, ViewInfo> kvp in views)
          {
            config.Views.Add(kvp.Value);
          }
          FormViewAllMapping frmViewMapping = new FormViewAllMapping(viewsInfo,config);
          dialogResult = frmViewMapping.ShowDialog();
          if (dialogResult == DialogResult.OK)
          {
            config.ViewMap = frmViewMapping.ViewMap;
            {
              Logger.Init(false, false, false);
              SheetManager.Silent = true;
              SheetManager.Logging = true;
              SheetManager.PlaceViews(ref config, views, true, true);
              Logger.Show(true);
              Logger.Dispose();
              SheetManager.Silent = false;
              SheetManager.Logging = false;
            }
          }
        }

        // OK here means the mapping dialog was accepted and PlaceViews has run, because
        // dialogResult only stays OK if both dialogs returned OK.
        if (dialogResult == DialogResult.OK)
        {
          trans.Commit();
          _document.Regenerate();

          FormModifyElementsGroupingByParameters frm = (_elementBrowser.FindForm() as FormModifyElementsGroupingByParameters);
          if (frm != null)
          {
            frm.ExitCode = BrinoNo.Global.FormExitCodes.EC_NORMAL;
            RefreshSelection();
            frm.Close();
          }
        }
        else
        {
          trans.RollBack();
        }
      }
      catch (Exception)
      {
        if (trans.GetStatus() == TransactionStatus.Started)
        {
          trans.RollBack();
        }
      }
    }

    /// <summary>
    /// Place-on-existing-sheets workflow. It asks for rule parameters, then passes config by ref to
    /// SelectSheet. config.Sheets is then paired with the selected viewports' views by
    /// SheetManager.GetViewsMap, with no mapping dialog, before PlaceViews runs.
    /// </summary>
    private void miProceedViewportsViews_Click(object sender, System.EventArgs e)
    {
      System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.DialogResult.Cancel;
      SubTransaction trans = null;
      try
      {
        trans = new SubTransaction(_document);
        trans.Start();

        SheetGeneratorInfo config = new SheetGeneratorInfo();
        RuleParameterSet ruleParametersSet;
        dialogResult = UtilitiesSS.GetRuleParameters(ref config, out ruleParametersSet, null);

        if (dialogResult == System.Windows.Forms.DialogResult.OK)
        {
          dialogResult = UtilitiesSS.SelectSheet(ref config);
          if (dialogResult == System.Windows.Forms.DialogResult.OK)
          {

            // This local ViewManager shadows the _viewManager field, which keeps the instance set
            // in InitController.
            ViewManager _viewManager = new ViewManager();
            SortedDictionary<string, ViewInfo> views = _viewManager.GetViews(true);
            List<ViewInfo> viewsInfo = new List<ViewInfo>();


            config.TemplateViewports = new System.Collections.Generic.List<Autodesk.Revit.DB.Element>();
            List<ElementInfoCS> selectedElementInfoCSList = _elementBrowser.GetSelectedElementInfoCSList();
            foreach (ElementInfoCS viewport in selectedElementInfoCSList)
            {
              config.TemplateViewports.Add(viewport.Element);
              View viewportView = ViewManager.GetView(viewport.Element, views, true);
              ViewInfo viewInfo = ViewManager.GetInfo(viewportView);
              if (viewInfo != null)
              {
                viewsInfo.Add(viewInfo);
              }
            }

            // The map is derived directly from config.Sheets and the collected ViewInfos, so the
            // user cannot adjust it before placement.
            config.ViewMap = SheetManager.GetViewsMap(config.Sheets, viewsInfo);

            Logger.Init(false, false, false);
            SheetManager.Silent = true;
            SheetManager.Logging = true;
            SheetManager.PlaceViews(ref config, views, true, true);
            Logger.Show(true);
            Logger.Dispose();
            SheetManager.Silent = false;
            SheetManager.Logging = false;
          }
        }
        // OK here means PlaceViews has run, because dialogResult only stays OK if both the
        // parameter and sheet dialogs returned OK.
        if (dialogResult == DialogResult.OK)
        {
          trans.Commit();
          _document.Regenerate();

          FormModifyElementsGroupingByParameters frm = (_elementBrowser.FindForm() as FormModifyElementsGroupingByParameters);
          if (frm != null)
          {
            frm.ExitCode = BrinoNo.Global.FormExitCodes.EC_NORMAL;
            RefreshSelection();
            frm.Close();
          }
        }
        else
        {
          trans.RollBack();
        }
      }
      catch(Exception)
      {
        // As in the other handlers, rollback happens only while the SubTransaction is still
        // Started, so an exception raised after Commit leaves the committed changes in place.
        if (trans.GetStatus() == TransactionStatus.Started)
        {
          trans.RollBack();
        }
      }
    }
  }
}
