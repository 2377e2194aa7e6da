/*
 * Lets the user view and edit named wall-dimensioning presets, keeps them in one XML file through
 * AppDomainUtils.ApplicationData, and hands the chosen preset back to the caller. Each preset is a
 * DataTable whose first column holds row labels and whose other columns are dimension lines: row 0
 * switches a line on, and rows 1 to 5 pick walls, wall ends, intersecting walls, openings and
 * grids. The table's DisplayExpression, Prefix and Namespace carry the measuring height, the
 * chain-joining flag and the wall selecting offset. The other settings live in lists on
 * DataSetSerializationInfo. Most of those lists are keyed by preset name, but filteringCategories
 * and unitTypes follow the table order in Ds. Nearly every handler rereads the file, changes it
 * and writes it back, so the file holds the current state, and textbox values pass through
 * Document_Length_DUT_ToApi on save and Document_Length_DUT_FromApi on display.
 */
#region Header

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Ac.AppApi;
using Ac.Gui.Controls;
using Ac.Mui;
using Ac.Products;
using Ac.Products.Licence;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.UnitUtilities;
using BrinoNo.Revit.Extentions.Common;
using BrinoNo.Revit.SmartDimensions.Core;
using Autodesk.Revit.UI;
using BrinoNo.Common.UI;
using BrinoNo.Geometry;
using System.ComponentModel;
using System.Drawing;
using BrinoNo.Utilities;
using System.Linq;
using System.Diagnostics;
using BrinoNo.Revit.Extentions;
using System.Xml.Serialization;
using System.Xml.Schema;
using BrinoNo.Revit.SmartDimensions.Forms;
using System.Security.Cryptography;
using Color = System.Drawing.Color;
using ComboBox = System.Windows.Forms.ComboBox;

#endregion


namespace BrinoNo.Revit.SmartDimensions.Forms
{
    /// <summary>
    /// Form for configuring wall dimensioning preferences in Revit SmartDimensions.
    /// Manages user settings and configuration options for automatic wall dimensioning.
    /// </summary>
    public class WallDimensioningConfigurationForm : System.Windows.Forms.Form, BrinoNo.Revit.Extentions.Utilities.IF1Help
    {
        /// <summary>
        /// Data view containing the configuration grid data.
        /// </summary>
        private DataView dataTView;

        /// <summary>
        /// X-coordinate for form positioning.
        /// </summary>
        private static int locationX;

        /// <summary>
        /// Y-coordinate for form positioning.
        /// </summary>
        private static int locationY;

        /// <summary>
        /// Form height for size persistence.
        /// </summary>
        private static int formHeight;

        /// <summary>
        /// Form width for size persistence.
        /// </summary>
        private static int formWidth;

        /// <summary>
        /// Serialized data information for automatic dimensioning configuration.
        /// </summary>
        public DataSetSerializationInfo dataSSIAuto;

        /// <summary>
        /// Exit code indicating how the form was closed.
        /// </summary>
        public string ExitCode;

        /// <summary>
        /// Revit UIApplication instance for accessing Revit functionality.
        /// </summary>
        public UIApplication uiApp;

        /// <summary>
        /// Default dimension offset in feet, converted from 1 meter.
        /// </summary>
        private const double defaultDimensionOffsetInFeets = 3.2808398950099997;


        /// <summary>
        /// The grid is bound to the DefaultView of one preset table, so edits go straight into that
        /// table. Other methods read its cells by position: row 0 and column 0 have special
        /// meaning, and rows 1 to 5 map to fixed DimensionLineSettings fields.
        /// </summary>
        public System.Windows.Forms.DataGridView dgData;
        internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
        internal System.Windows.Forms.Button buttonClose;
        internal System.Windows.Forms.Button buttonInsertDimension;
        private System.Windows.Forms.GroupBox groupBoxConfiguration;
        internal System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonSaveAs;
        private System.Windows.Forms.Button buttonRename;
        /// <summary>
        /// Holds the alphabetically sorted preset names. Its SelectedItem is the key that Save,
        /// Rename, Delete, Insert and closing use to find the preset in Ds.Tables and in the
        /// name-keyed lists.
        /// </summary>
        private System.Windows.Forms.ComboBox dimensionPresetComboBox;
        /// <summary>
        /// The text is in document length units. CopyPartOfConfiguration stores it in the table's
        /// DisplayExpression after conversion, and FillFieldsByConfiguration writes it back rounded
        /// to one decimal.
        /// </summary>
        private System.Windows.Forms.TextBox tbMeasuringHeight;
        private System.Windows.Forms.Label labelMeasuringHeight;
        /// <summary>
        /// Its state is stored as the text "True" or "False" in the preset table's Prefix property.
        /// It is read back with bool.Parse.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxJoinElementsInSameChain;
        /// <summary>
        /// Stored in the preset table's Namespace property after rounding to one decimal and
        /// converting. A negative or unparsable entry is stored as int.MaxValue.
        /// </summary>
        private System.Windows.Forms.TextBox tbWallSelectingOffset;
        private System.Windows.Forms.Label labelWallSelectingDepth;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonDefault;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Stored per preset in the name-keyed selectingWidth list, not on the table itself.
        /// </summary>
        private System.Windows.Forms.TextBox tbWallSelectingWidth;
        private System.Windows.Forms.Label labelWallSelectingWidth;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
        private System.Windows.Forms.Label labelDimensionOffsetFromWall;
        /// <summary>
        /// Stored per preset in the name-keyed dimensionOffsets list. The box is disabled while
        /// checkBoxUserSelectedPoint is checked, but its value is still saved.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxDimensionOffsetFromWall;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.GroupBox groupBoxMeasureOpenings;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        /// <summary>
        /// Stored in OpeningMeasureOptions as MeasureCenter. GetSelectingFilters also uses it as
        /// the first value of the positional FilteringCategories entry.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxMeasureCenter;
        /// <summary>
        /// Stored in OpeningMeasureOptions as MeasureSides. GetSelectingFilters also uses it as the
        /// second value of the FilteringCategories entry.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxMeasureSides;
        /// <summary>
        /// Its Checked state becomes the third value of FilteringCategories.
        /// FillFieldsByConfiguration sets it from the structural flag of the preset's
        /// FilteringCategoriesAndName entry.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxFilterSelectingWallsByType;
        /// <summary>
        /// Stored per preset in userSelectedPoints. Its CheckedChanged handler turns the dimension
        /// offset box on or off.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxUserSelectedPoint;
        private System.Windows.Forms.GroupBox groupBoxFilterBy;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        /// <summary>
        /// FillFieldsByConfiguration fills it from the mechanical flag of
        /// FilteringCategoriesAndName. It is passed as the second constructor argument when that
        /// entry is saved.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxFilterByFunction;
        /// <summary>
        /// FillFieldsByConfiguration fills it from the structural flag of
        /// FilteringCategoriesAndName. It is passed as the third constructor argument when that
        /// entry is saved.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxFilterByType;
        /// <summary>
        /// FillFieldsByConfiguration fills it from the architectural flag of
        /// FilteringCategoriesAndName. It is passed as the first constructor argument when that
        /// entry is saved.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxFilterByOrentation;
        /// <summary>
        /// This is the designer container for components. Dispose releases it when the form is
        /// disposed with disposing set to true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the WallDimensioningConfigurationForm class.
        /// </summary>
        public WallDimensioningConfigurationForm()
        {
            // The controls must exist before the localization pass, because that pass replaces
            // their designer texts.
            this.InitializeComponent();
            // The localization call is skipped when DesignMode reports design-time hosting. The
            // designer texts then stay as written in InitializeComponent.
            if (!this.DesignMode)
            {
                Localization.SetControlsText(this);
            }
        }

        /// <summary>
        /// Initializes a new instance of the WallDimensioningConfigurationForm class with data and configuration.
        /// </summary>
        /// <param name="dataView">Data view containing the configuration data.</param>
        /// <param name="capture">Form title text.</param>
        /// <param name="selectionMode">Data grid selection mode.</param>
        /// <param name="columnsVisibilityMatrix">Column visibility configuration.</param>
        /// <param name="columnsWidthsMatrix">Column widths configuration.</param>
        /// <param name="columnsHeaderTextsMatrix">Column header texts configuration.</param>
        /// <param name="columnsReadOnlyMatrix">Column read-only state configuration.</param>
        public WallDimensioningConfigurationForm(DataView dataView, string capture, DataGridViewSelectionMode selectionMode, bool[] columnsVisibilityMatrix, int[] columnsWidthsMatrix, string[] columnsHeaderTextsMatrix, bool[] columnsReadOnlyMatrix)
            : this()
        {
            // Assigning DataSource makes the grid generate one column per DataView column. This
            // must happen before the matrices below, because they address dgData.Columns by index.
            this.Text = capture;
            this.dgData.DataSource = dataView;
            this.dgData.SelectionMode = selectionMode;
            this.dataTView = dataView;

            // Each matrix is applied in its own try block. An array longer than the column count
            // stops only that matrix, and only at the first missing index. For example, an 8-entry
            // visibility array on a 6-column grid sets columns 0 to 5, then index 6 throws and the
            // exception is swallowed. The read-only, width and header passes still run.
            try
            {
                if (columnsVisibilityMatrix != null)
                {
                    for (int i = 0; i < columnsVisibilityMatrix.Length; i++)
                    {
                        this.dgData.Columns[i].Visible = columnsVisibilityMatrix[i];
                    }
                }
            }
            catch (Exception)
            {
            }

            // Read-only flags follow the same pattern: the entries before a failing index stay
            // applied.
            try {
                if (columnsReadOnlyMatrix != null)
                {
                    for (int i = 0; i < columnsReadOnlyMatrix.Length; i++)
                    {
                        this.dgData.Columns[i].ReadOnly = columnsReadOnlyMatrix[i];
                    }
                }
            }
            catch (Exception)
            {
            }

            // Widths are set in pixels per column index. A negative width or a missing column ends
            // only this loop.
            try {
                if (columnsWidthsMatrix != null)
                {
                    for (int i = 0; i < columnsWidthsMatrix.Length; i++)
                    {
                        this.dgData.Columns[i].Width = columnsWidthsMatrix[i];
                    }
                }
            }
            catch (Exception)
            {
            }

            // Header texts are applied last, so they override the DataTable column names the grid
            // took as headers.
            try
            {
                if (columnsHeaderTextsMatrix != null)
                {
                    for (int i = 0; i < columnsHeaderTextsMatrix.Length; i++)
                    {
                        this.dgData.Columns[i].HeaderText = columnsHeaderTextsMatrix[i];
                    }
                }
            }
            catch (Exception)
            {
            }
            
        }

        /// <summary>
        /// Handles the Insert Dimension button click event to apply the selected configuration and close the form.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">Event arguments.</param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            
            // The grid's table is copied so the preset handed back to the caller is detached from
            // the bound view. The copy is renamed to the combo box selection, because TableName is
            // the key in Ds.Tables.
            DataView dataView = (DataView) this.dgData.DataSource;

            DataTable dtt = dataView.Table.Copy();
            dtt.TableName =  (string) dimensionPresetComboBox.SelectedItem;
            // Commits the row states of the copy, so its values count as current data and not as
            // pending edits.
            dtt.AcceptChanges();

            // This reads the stored presets only to build the result. Nothing in this handler
            // writes the file. The write happens later, through FormClosing.
            DataSetSerializationInfo dataSSI = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);

            if (dataSSI != null)
            {

                // When the selected preset is stored, the result is cut down to a DataSet holding
                // only this table. The caller then gets a single preset. If the name is not
                // stored, the full file content is returned unchanged.
                if (dataSSI.Ds.Tables.Contains(dtt.TableName))
                {
                    DataSet ds = new DataSet();
                    // The measuring height, chain flag and selecting offset are put onto the table
                    // before it is copied into the result set.
                    CopyPartOfConfiguration(dtt);
                    DataTable dt = dtt.Copy();
                    ds.Tables.Add(dt);
                    // Ds now holds one table, while the lists still carry entries for every
                    // preset. UpdateOtherPartOfConfiguration rewrites only the entries named after
                    // this preset, from the current control values.
                    dataSSI.Ds = ds;
                    UpdateOtherPartOfConfiguration(dtt.TableName, dataSSI);
                    // DefaultTableName points at the only table left in Ds, so a lookup by
                    // DefaultTableName finds it.
                    dataSSI.DefaultTableName = dtt.TableName;
                }
            }
            else
            {
                // With no stored file, a one-preset result is built entirely from the grid and the
                // controls. It is not written to disk here.
                DataSet ds = new DataSet();
                CopyPartOfConfiguration(dtt);
                ds.Tables.Add(dtt);
                DataSetSerializationInfo dataSSINEw = new DataSetSerializationInfo(ds, dtt.TableName);
                CopyOtherPartOfConfiguration(dtt.TableName, dataSSINEw);
                dataSSI = dataSSINEw;
            }
            // The caller reads dataSSIAuto once the dialog returns OK and ExitCode is
            // "autoSelect". Close then raises FormClosing, which still saves the current preset as
            // the default.
            this.dataSSIAuto = dataSSI;
            this.ExitCode = "autoSelect";
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Updates related configuration settings when main configuration is modified.
        /// </summary>
        /// <param name="pressetName">Name of the selected preset/configuration.</param>
        /// <param name="dataSSI">Data serialization information containing all configuration data.</param>
        private void UpdateOtherPartOfConfiguration(string pressetName, DataSetSerializationInfo dataSSI)
        {
            // The positional filter list is reduced to one entry, matching the single table that
            // buttonOK_Click leaves in Ds.
            dataSSI.filteringCategories.Clear();
            dataSSI.filteringCategories.Add(this.GetSelectingFilters());

            // Each name-keyed list is replaced only when it already holds an entry for this
            // preset. A list without such an entry stays without one.
            if (dataSSI.filteringCategoriesAndName.Any(x => x.name == pressetName))
            {
                dataSSI.filteringCategoriesAndName.RemoveAll(x => x.name == pressetName);
                // GetSelectingFiltersAndName takes its name from the combo box selection. In
                // buttonOK_Click that selection is the same name as pressetName.
                dataSSI.filteringCategoriesAndName.Add(this.GetSelectingFiltersAndName());
            }

            if (dataSSI.selectingWidth.Any(x => x.name == pressetName))
            {
                dataSSI.selectingWidth.RemoveAll(x => x.name == pressetName);
                // The new width comes from the textbox, converted to internal units, or 0 if the
                // text is negative or unparsable.
                dataSSI.selectingWidth.Add(new SelectWidthAndName(this.GetSelectingWidthAsString(), pressetName));
            }
            // The dimension offset is replaced in the same way, with 0 for negative or unparsable
            // text.
            if (dataSSI.dimensionOffsets.Any(x => x.name == pressetName))
            {
                dataSSI.dimensionOffsets.RemoveAll(x => x.name == pressetName);
                dataSSI.dimensionOffsets.Add(new SelectWidthAndName(this.GetDimensionOffsetAsString(), pressetName));
            }

            if (dataSSI.dimensionOffsets.Any(x => x.name == pressetName))
            {
                dataSSI.dimensionOffsets.RemoveAll(x => x.name == pressetName);
                dataSSI.dimensionOffsets.Add(new SelectWidthAndName(this.GetDimensionOffsetAsString(), pressetName));
            }

            // Stores the current User Selected Point state for this preset.
            if (dataSSI.userSelectedPoints.Any(x => x.name == pressetName))
            {
                dataSSI.userSelectedPoints.RemoveAll(x => x.name == pressetName);
                dataSSI.userSelectedPoints.Add(new BoolAndName(checkBoxUserSelectedPoint.Checked, pressetName));
            }
            // Stores the current Center and Sides checkbox states for this preset.
            if (dataSSI.OpeningMeasureOptions.Any(x => x.Name == pressetName))
            {
                dataSSI.OpeningMeasureOptions.RemoveAll(x => x.Name == pressetName);
                dataSSI.OpeningMeasureOptions.Add(new MeasureOpeningOptions(checkBoxMeasureCenter.Checked, checkBoxMeasureSides.Checked, pressetName));
            }
        }

        /// <summary>
        /// Retrieves the default dimension line table from XML configuration.
        /// </summary>
        /// <returns>Data view containing the default dimension line configuration, or null if not found.</returns>
        private DataView GetDefaultDimensionLineTableFromXML()
        {
            // DefaultTableName must name a table in Ds. The view of that table is returned. When
            // no file is stored, null is returned instead.
            DataSetSerializationInfo dataSSI = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            if (dataSSI != null)
            {
                return dataSSI.Ds.Tables[dataSSI.DefaultTableName].DefaultView;
            }
            return null;
        }

        /// <summary>
        /// Prompts the user to select a wall in the active Revit view.
        /// </summary>
        /// <param name="uiApp">The Revit UIApplication instance.</param>
        /// <returns>Selected wall element, or null if no valid wall selected.</returns>
        private Wall PromptUserToSelectWall(UIApplication uiApp)
        {
            // The selection filter is limited to the wall category, so only walls can be picked in
            // the active view.
            var catIds = new List<int> { (int)Autodesk.Revit.DB.BuiltInCategory.OST_Walls };
            var selFilter = new DimensionSelectionFilter();
            selFilter.setFilterCategories(catIds);

            string messageForSelectingWall = Localization.GetString("messagePickWall");

            // PickObject blocks until the user picks an element. In the Revit API, pressing Escape
            // raises OperationCanceledException, and this method does not catch it.
            var r = uiApp.ActiveUIDocument.Selection.PickObject(ObjectType.Element, selFilter, messageForSelectingWall);
            Element e = FormCategoryShowDataForm.GetElementFromReference(r, uiApp);
            // The picked reference is turned into an element. Anything other than a Wall gives
            // null.
            if (e is Wall)
            {
                return e as Wall;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Retrieves dimension line settings list from the default table XML configuration.
        /// </summary>
        /// <returns>List of dimension line settings, or null if no configuration found.</returns>
        private List<DimensionLineSettings> GetDimensionLineSettingsListFromDefaultTableXML()
        {
            // Returns null when no file is stored, and an empty list when the default preset has
            // no enabled line. Callers can tell the two cases apart.
            List<DimensionLineSettings> dimensionLineSettingsList = new List<DimensionLineSettings>();
            DataView tblColumn = this.GetDefaultDimensionLineTableFromXML();
            if (tblColumn == null)
                return null;
            DataTable dttc= tblColumn.Table;
            foreach (DataColumn dc in dttc.Columns)
            {
                // Column 0 holds the row labels, so only columns 1 and later are read as dimension
                // lines.
                if (dttc.Columns.IndexOf(dc) != 0)
                {
                    bool dt = false;
                    DimensionLineSettings dimensionLineSettings = null;
                    // Rows are read in order, and row 0 must come first because it decides whether
                    // a settings object exists. For example, a column with values true, true,
                    // false, false, true, false gives walls true, wallEnds false,
                    // intersectingWalls false, openings true and grids false.
                    foreach (DataRow dr in dttc.Rows)
                    {
                        if (dttc.Rows.IndexOf(dr) == 0)
                        {
                            // The cast needs a real boolean in every data cell. A DBNull value
                            // would raise InvalidCastException.
                            dt = (bool)dr[dc];
                            if (dt == true)
                            {
                                dimensionLineSettings = new DimensionLineSettings();
                            }
                        }
                        else if (dt == true)
                        {
                            if (dttc.Rows.IndexOf(dr) == 1)
                            {
                                dimensionLineSettings.walls = (bool)dr[dc];
                            }
                            if (dttc.Rows.IndexOf(dr) == 2)
                            {
                                dimensionLineSettings.wallEnds = (bool)dr[dc];
                            }
                            if (dttc.Rows.IndexOf(dr) == 3)
                            {
                                dimensionLineSettings.intersectingWalls = (bool)dr[dc];
                            }
                            if (dttc.Rows.IndexOf(dr) == 4)
                            {
                                dimensionLineSettings.openings = (bool)dr[dc];
                            }
                            if (dttc.Rows.IndexOf(dr) == 5)
                            {
                                dimensionLineSettings.grids = (bool)dr[dc];
                            }
                        }
                    }
                    // Disabled columns add nothing, so a list index is not a column index. If only
                    // columns 1 and 3 are on, the list has two items, and the second describes
                    // column 3.
                    if (dimensionLineSettings != null)
                    {
                        dimensionLineSettingsList.Add(dimensionLineSettings);
                    }
                }
            }
            return dimensionLineSettingsList;
        }

        /// <summary>
        /// Serializes dimension line settings to an XML configuration file.
        /// Stores user preferences for dimension line generation behavior.
        /// </summary>
        private void SerializeDimensionLineSettings()
        {
            // Uses the same row and column rules as
            // GetDimensionLineSettingsListFromDefaultTableXML, but reads the grid cells instead of
            // a stored table. The result goes to a separate settings file, not to
            // PreselectedWallDimensioningXML.xmlFileName.
            List<DimensionLineSettings> dimensionLineSettingsList = new List<DimensionLineSettings>();
            DataView tblColumn = (DataView)this.dgData.DataSource;
            DataTable dttcc = tblColumn.Table;
            foreach (DataGridViewColumn column in this.dgData.Columns)
            {
                if (column.Index != 0)
                {
                    bool dt = false;
                    DimensionLineSettings dimensionLineSettings = null;
                    foreach(DataGridViewRow r in this.dgData.Rows)
                    {
                        if (r.Index == 0)
                        {
                            // The grid cell value is cast directly, so every data cell of the grid
                            // must hold a boolean.
                            dt = (bool)this.dgData[column.Index, r.Index].Value;
                            if (dt == true)
                            {
                                dimensionLineSettings = new DimensionLineSettings();
                            }
                        }
                        else if (dt == true)
                        {
                            if (r.Index == 1)
                            {
                                dimensionLineSettings.walls = (bool)this.dgData[column.Index, r.Index].Value;
                            }
                            if (r.Index == 2)
                            {
                                dimensionLineSettings.wallEnds = (bool)this.dgData[column.Index, r.Index].Value;
                            }
                            if (r.Index == 3)
                            {
                                dimensionLineSettings.intersectingWalls = (bool)this.dgData[column.Index, r.Index].Value;
                            }
                            if (r.Index == 4)
                            {
                                dimensionLineSettings.openings = (bool)this.dgData[column.Index, r.Index].Value;
                            }
                            if (r.Index == 5)
                            {
                                dimensionLineSettings.grids = (bool)this.dgData[column.Index, r.Index].Value;
                            }
                        }
                    }
                    if (dimensionLineSettings != null)
                    {
                        dimensionLineSettingsList.Add(dimensionLineSettings);
                    }
                }
            }
            // The whole list is written in one call, so the file always reflects the enabled
            // columns at this moment.
            AppDomainUtils.ApplicationData.SerializeXml(dimensionLineSettingsList, "PreselectedWallsDimensioningSettings.Xml");
        }

        /// <summary>
        /// Handles the wall dimensioning configuration form load event.
        /// Initializes form size, position, settings, and default configurations if needed.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">Event arguments containing event data.</param>
        private void WallDimensioningConfiguration_Load(object sender, EventArgs e)
        {
            // The size and location saved from the last close in this process are restored before
            // any data is loaded.
            SetPosition();
            // settings
            DataSetSerializationInfo dataSSI = (DataSetSerializationInfo) AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            if (dataSSI == null)
            {
                // On first use, the built-in presets are written to disk. The reread after the
                // migration blocks below then picks them up.
                InitializeDefaultConfiguration(this.uiApp);
            }
            // for backwards compability add selectWidth to older types
            else
            {
                // Each migration block fills one list that older files left empty, with one
                // default entry per stored table, and writes the file at once. Each block has its
                // own try, so an exception skips only that list.
                try
                {
                    if(dataSSI.selectingWidth.Count == 0 && dataSSI.Ds.Tables.Count != 0)
                    {
                        dataSSI.selectingWidth = new List<SelectWidthAndName>();
                        foreach(DataTable dt in dataSSI.Ds.Tables)
                        {
                            // Each table gets the same selecting width that
                            // InitializeDefaultConfiguration uses for its presets.
                            dataSSI.selectingWidth.Add(new SelectWidthAndName(328.083989501, dt.TableName));
                        }
                        AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);
                    }
                }
                catch { }
                try
                {
                    if (dataSSI.dimensionOffsets.Count == 0 && dataSSI.Ds.Tables.Count != 0)
                    {
                        dataSSI.dimensionOffsets = new List<SelectWidthAndName>();
                        foreach (DataTable dt in dataSSI.Ds.Tables)
                        {
                            // Each table gets the class default dimension offset, held in
                            // defaultDimensionOffsetInFeets.
                            dataSSI.dimensionOffsets.Add(new SelectWidthAndName(defaultDimensionOffsetInFeets, dt.TableName));
                        }
                        AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);
                    }
                }
                catch { }
                try
                {
                    if (dataSSI.userSelectedPoints.Count == 0 && dataSSI.Ds.Tables.Count != 0)
                    {
                        dataSSI.userSelectedPoints = new List<BoolAndName>();
                        foreach (DataTable dt in dataSSI.Ds.Tables)
                        {
                            // Older presets start with User Selected Point turned off.
                            dataSSI.userSelectedPoints.Add(new BoolAndName(false, dt.TableName));
                        }
                        AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);
                    }
                }
                catch { }
                try
                {
                    if (dataSSI.OpeningMeasureOptions.Count == 0 && dataSSI.Ds.Tables.Count != 0)
                    {
                        dataSSI.OpeningMeasureOptions = new List<MeasureOpeningOptions>();
                        foreach (DataTable dt in dataSSI.Ds.Tables)
                        {
                            // Older presets start with opening sides measured and centers not
                            // measured, matching the built-in defaults.
                            dataSSI.OpeningMeasureOptions.Add(new MeasureOpeningOptions(false, true, dt.TableName));
                        }
                        AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);
                    }
                }
                catch { }
            }
            // The file is read again after any defaulting or migration writes, so the form binds
            // to exactly what is on disk.
            dataSSI = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            if (dataSSI != null)
            {
                // The grid shows the default preset first. DefaultTableName must therefore name a
                // stored table.
                this.dgData.DataSource = dataSSI.Ds.Tables[dataSSI.DefaultTableName].DefaultView; 
                IList<string> collection = new List<string>();
                foreach (DataTable table in dataSSI.Ds.Tables)
                {
                    collection.Add(table.TableName);
                }
                // The names are sorted alphabetically, so combo box positions differ from the
                // order of Ds.Tables. That is why lookups always go by name.
                collection = collection.OrderBy(x => x).ToList();
                this.dataTView = dataSSI.Ds.Tables[dataSSI.DefaultTableName].DefaultView;
                // Assigning DataSource selects the first sorted name and raises
                // SelectedIndexChanged, which loads that preset. Setting SelectedItem next
                // switches to the default preset and raises the handler again, which fills the
                // textboxes.
                this.dimensionPresetComboBox.DataSource =  collection;                
                this.dimensionPresetComboBox.SelectedText = dataSSI.DefaultTableName;
                this.dimensionPresetComboBox.SelectedItem = dataSSI.DefaultTableName;
            }
            else
            {
                // If the file still cannot be read, the preset buttons are disabled and the
                // defaults are written again. The grid stays unbound until the next load.
                this.buttonRename.Enabled = false;
                this.buttonDelete.Enabled = false;
                this.buttonRename.Enabled = false;
                InitializeDefaultConfiguration(this.uiApp);                
            }
            // Row 0 flags decide the look and editability of each column, so colouring must come
            // after the grid is bound.
            SetTableColors();
            this.Refresh();
            // Form layout settings are tied to a separate XML file only when
            // AppDomainUtils.ConfigAppDomain reports that configuration.
            if (AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                ConfigurabelFormSettingsAutomatic.BindFormSettingsToFile(this, "WallDimensioningConfigurationForm.xml");
            }
        }

        /// <summary>
        /// Initializes default configuration settings for wall dimensioning.
        /// Sets up default configurations for different construction types (German and English).
        /// </summary>
        public static void InitializeDefaultConfiguration(UIApplication uiApp)
        {
            // This is static so it can be called without a form. It writes three German presets
            // when the desired language is "de", and three English presets otherwise. Any stored
            // file is overwritten.
            if (AppDomainUtils.ConfigAppDomain.GetDesiredLanguage(Localization.Language) == "de")
            {
                // Every preset uses this schema: a string label column, then five boolean columns,
                // one per dimension line, in the order the grid shows them.
                DataTable dt = new DataTable();
                dt.Columns.Add("Dimensioning Element", typeof(String));
                dt.Columns.Add("1dt", typeof(Boolean));
                dt.Columns.Add("2dt", typeof(Boolean));
                dt.Columns.Add("3dt", typeof(Boolean));
                dt.Columns.Add("4dt", typeof(Boolean));
                dt.Columns.Add("5dt", typeof(Boolean));
                dt.Rows.Add("", true, true, false, false, false);
                dt.Rows.Add(Localization.GetString("rowValueWalls"), true, true, false, false, false);
                dt.Rows.Add(Localization.GetString("rowValueWallEnds"), true, false, false, false, false);
                dt.Rows.Add(Localization.GetString("rowValueIntersectingWalls"), false, false, false, false, false);
                dt.Rows.Add(Localization.GetString("rowValueOpenings"), true, false, false, false, false);
                dt.Rows.Add(Localization.GetString("rowValueGrids"), false, false, false, false, false);

                // The table name is the key that every name-keyed entry below repeats. The
                // spellings must match exactly, or lookups by name fall back to the first entry.
                dt.TableName = "Außenwände 2 Ketten";
                // config dimension lines settings
                dt.DisplayExpression = "4.921259842515";
                // Prefix holds the chain-joining flag. FillFieldsByConfiguration reads it with
                // bool.Parse, which ignores case, so "true" and "True" both work.
                dt.Prefix = "true";
                // Namespace holds the wall selecting offset as text in internal units, which
                // GetValueAsUnitTypeDepth reads back.
                dt.Namespace = "49.21259842515";

                DataTable dt2 = new DataTable();
                dt2.Columns.Add("Dimensioning Element", typeof(String));
                dt2.Columns.Add("1dt", typeof(Boolean));
                dt2.Columns.Add("2dt", typeof(Boolean));
                dt2.Columns.Add("3dt", typeof(Boolean));
                dt2.Columns.Add("4dt", typeof(Boolean));
                dt2.Columns.Add("5dt", typeof(Boolean));
                dt2.Rows.Add("", true, false, false, false, false);
                dt2.Rows.Add(Localization.GetString("rowValueWalls"), true, false, false, false, false);
                dt2.Rows.Add(Localization.GetString("rowValueWallEnds"), false, false, false, false, false);
                dt2.Rows.Add(Localization.GetString("rowValueIntersectingWalls"), true, false, false, false, false);
                dt2.Rows.Add(Localization.GetString("rowValueOpenings"), true, false, false, false, false);
                dt2.Rows.Add(Localization.GetString("rowValueGrids"), false, false, false, false, false);

                dt2.TableName = "Innenwände 1 Kette";
                // config dimension lines settings
                dt2.DisplayExpression = "4.921259842515";
                dt2.Prefix = "true";
                dt2.Namespace = "3.2808398950099997";

                DataTable dt3 = new DataTable();
                dt3.Columns.Add("Dimensioning Element", typeof(String));
                dt3.Columns.Add("1dt", typeof(Boolean));
                dt3.Columns.Add("2dt", typeof(Boolean));
                dt3.Columns.Add("3dt", typeof(Boolean));
                dt3.Columns.Add("4dt", typeof(Boolean));
                dt3.Columns.Add("5dt", typeof(Boolean));
                dt3.Rows.Add("", true, false, false, false, false);
                dt3.Rows.Add(Localization.GetString("rowValueWalls"), true, false, false, false, false);
                dt3.Rows.Add(Localization.GetString("rowValueWallEnds"), true, false, false, false, false);
                dt3.Rows.Add(Localization.GetString("rowValueIntersectingWalls"), false, false, false, false, false);
                dt3.Rows.Add(Localization.GetString("rowValueOpenings"), false, false, false, false, false);
                dt3.Rows.Add(Localization.GetString("rowValueGrids"), true, false, false, false, false);

                dt3.TableName = "Wände & Raster 1 Kette";
                // config dimension lines settings
                dt3.DisplayExpression = "4.921259842515";
                dt3.Prefix = "true";
                dt3.Namespace = "3.2808398950099997";

                DataSet dataSet1 = new DataSet();
                dataSet1.Tables.Add(dt);
                dataSet1.Tables.Add(dt2);
                dataSet1.Tables.Add(dt3);

                // The first German table becomes the default preset shown on the next load.
                DataSetSerializationInfo dataSSI = new DataSetSerializationInfo(dataSet1, dt.TableName);

                // choice for tables
                dataSSI.filteringCategories.Add(new FilteringCategories(true, true, true));
                // filteringCategories is positional: one entry per table, in the order the tables
                // were added to dataSet1.
                dataSSI.filteringCategories.Add(new FilteringCategories(true, true, true));
                dataSSI.filteringCategories.Add(new FilteringCategories(true, true, true));

                // choice for table with selected name
                dataSSI.filteringCategoriesAndName.Add(new FilteringCategoriesAndName(true, true, true, "Außenwände 2 Ketten"));
                // These entries are matched by name, so their order does not matter. Only the
                // first preset has every filter switched on.
                dataSSI.filteringCategoriesAndName.Add(new FilteringCategoriesAndName(false, false, false, "Innenwände 1 Kette"));
                dataSSI.filteringCategoriesAndName.Add(new FilteringCategoriesAndName(false, false, false, "Wände & Raster 1 Kette"));

                // widths for tables
                dataSSI.selectingWidth.Add(new SelectWidthAndName(328.083989501, "Außenwände 2 Ketten")); //10m
                dataSSI.selectingWidth.Add(new SelectWidthAndName(328.083989501, "Innenwände 1 Kette"));
                dataSSI.selectingWidth.Add(new SelectWidthAndName(328.083989501, "Wände & Raster 1 Kette"));

                //units
                dataSSI.unitTypes.Add(GetCurrentUnitType(uiApp));
                // unitTypes is also positional, and each entry is read from the active document.
                // This method therefore needs a document open in uiApp.
                dataSSI.unitTypes.Add(GetCurrentUnitType(uiApp));
                dataSSI.unitTypes.Add(GetCurrentUnitType(uiApp));

                //dimensionOffsets
                dataSSI.dimensionOffsets.Add(new SelectWidthAndName(defaultDimensionOffsetInFeets, "Außenwände 2 Ketten"));
                dataSSI.dimensionOffsets.Add(new SelectWidthAndName(defaultDimensionOffsetInFeets, "Innenwände 1 Kette"));
                // Every preset starts with the same dimension offset, held in
                // defaultDimensionOffsetInFeets.
                dataSSI.dimensionOffsets.Add(new SelectWidthAndName(defaultDimensionOffsetInFeets, "Wände & Raster 1 Kette"));

                //UserSelectedPoints
                dataSSI.userSelectedPoints.Add(new BoolAndName(false, "Außenwände 2 Ketten"));
                dataSSI.userSelectedPoints.Add(new BoolAndName(false, "Innenwände 1 Kette"));
                // No preset starts with User Selected Point turned on.
                dataSSI.userSelectedPoints.Add(new BoolAndName(false, "Wände & Raster 1 Kette"));

                //Measure openings settings
                dataSSI.OpeningMeasureOptions.Add(new MeasureOpeningOptions(false, true, "Außenwände 2 Ketten"));
                dataSSI.OpeningMeasureOptions.Add(new MeasureOpeningOptions(false, true, "Innenwände 1 Kette"));
                // Each preset measures opening sides but not centers.
                dataSSI.OpeningMeasureOptions.Add(new MeasureOpeningOptions(false, true, "Wände & Raster 1 Kette"));

                // The defaults are written in one call and replace any file stored before.
                AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);
            }
            else
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("Dimensioning Element", typeof(String));
                dt.Columns.Add("1dt", typeof(Boolean));
                dt.Columns.Add("2dt", typeof(Boolean));
                dt.Columns.Add("3dt", typeof(Boolean));
                dt.Columns.Add("4dt", typeof(Boolean));
                dt.Columns.Add("5dt", typeof(Boolean));
                // This table has one enabled line, which measures walls, wall ends and grids.
                dt.Rows.Add("", true, false, false, false, false);
                dt.Rows.Add(Localization.GetString("rowValueWalls"), true, false, false, false, false);
                dt.Rows.Add(Localization.GetString("rowValueWallEnds"), true, false, false, false, false);
                dt.Rows.Add(Localization.GetString("rowValueIntersectingWalls"), false, false, false, false, false);
                dt.Rows.Add(Localization.GetString("rowValueOpenings"), false, false, false, false, false);
                dt.Rows.Add(Localization.GetString("rowValueGrids"), true, false, false, false, false);
                // The DataSet is created here, but the tables are added only after all three are
                // built, in the order dt, dt1, dt2.
                DataSet dataSet1 = new DataSet();
                
                dt.TableName = "Grids&Walls";
                // config dimension lines settings
                dt.DisplayExpression = "4.921259842515";
                dt.Prefix = "true";
                dt.Namespace = "3.2808398950099997";

                DataTable dt1 = new DataTable();
                dt1.Columns.Add("Dimensioning Element", typeof(String));
                dt1.Columns.Add("1dt", typeof(Boolean));
                dt1.Columns.Add("2dt", typeof(Boolean));
                dt1.Columns.Add("3dt", typeof(Boolean));
                dt1.Columns.Add("4dt", typeof(Boolean));
                dt1.Columns.Add("5dt", typeof(Boolean));
                dt1.Rows.Add("", true, false, false, false, false);
                dt1.Rows.Add(Localization.GetString("rowValueWalls"), true, false, false, false, false);
                dt1.Rows.Add(Localization.GetString("rowValueWallEnds"), false, false, false, false, false);
                dt1.Rows.Add(Localization.GetString("rowValueIntersectingWalls"), true, false, false, false, false);
                dt1.Rows.Add(Localization.GetString("rowValueOpenings"), true, false, false, false, false);
                dt1.Rows.Add(Localization.GetString("rowValueGrids"), false, false, false, false, false);

                dt1.TableName = "Walls (Internal Dimensioning)";
                // config dimension lines settings
                dt1.DisplayExpression = "4.921259842515";
                dt1.Prefix = "true";
                dt1.Namespace = "3.2808398950099997";

                DataTable dt2 = new DataTable();
                dt2.Columns.Add("Dimensioning Element", typeof(String));
                dt2.Columns.Add("1dt", typeof(Boolean));
                dt2.Columns.Add("2dt", typeof(Boolean));
                dt2.Columns.Add("3dt", typeof(Boolean));
                dt2.Columns.Add("4dt", typeof(Boolean));
                dt2.Columns.Add("5dt", typeof(Boolean));
                // This is the only English preset with three enabled lines. Its wall ends and
                // grids rows differ per line.
                dt2.Rows.Add("", true, true, true, false, false);
                dt2.Rows.Add(Localization.GetString("rowValueWalls"), false, false, false, false, false);
                dt2.Rows.Add(Localization.GetString("rowValueWallEnds"), true, true, true, false, false);
                dt2.Rows.Add(Localization.GetString("rowValueIntersectingWalls"), false, false, false, false, false);
                dt2.Rows.Add(Localization.GetString("rowValueOpenings"), true, false, false, false, false);
                dt2.Rows.Add(Localization.GetString("rowValueGrids"), false, true, false, false, false);

                dt2.TableName = "External Walls (Outside Dimensioning)";
                // config dimension lines settings
                dt2.DisplayExpression = "4.921259842515";
                dt2.Prefix = "true";
                dt2.Namespace = "49.21259842515";

                // This order fixes the positions used by filteringCategories and unitTypes. The
                // name-keyed width list below is added in another order, which is fine because it
                // is looked up by name.
                dataSet1.Tables.Add(dt);
                dataSet1.Tables.Add(dt1);
                dataSet1.Tables.Add(dt2);
                
                // "Grids&Walls", the first table, becomes the default English preset.
                DataSetSerializationInfo dataSSI = new DataSetSerializationInfo(dataSet1, dt.TableName);

                // choice for tables
                dataSSI.filteringCategories.Add(new FilteringCategories(true, true, true));
                dataSSI.filteringCategories.Add(new FilteringCategories(true, true, true));
                dataSSI.filteringCategories.Add(new FilteringCategories(true, true, true));

                // choice for table with selected name
                dataSSI.filteringCategoriesAndName.Add(new FilteringCategoriesAndName(false, false, false, "Grids&Walls"));
                dataSSI.filteringCategoriesAndName.Add(new FilteringCategoriesAndName(false, false, false, "Walls (Internal Dimensioning)"));
                // Only the external walls preset starts with the orientation, function and type
                // filters switched on.
                dataSSI.filteringCategoriesAndName.Add(new FilteringCategoriesAndName(true, true, true, "External Walls (Outside Dimensioning)"));

                // widths for tables
                dataSSI.selectingWidth.Add(new SelectWidthAndName(328.083989501, "External Walls (Outside Dimensioning)")); //10m
                dataSSI.selectingWidth.Add(new SelectWidthAndName(328.083989501, "Walls (Internal Dimensioning)"));
                dataSSI.selectingWidth.Add(new SelectWidthAndName(328.083989501, "Grids&Walls"));

                //units
                dataSSI.unitTypes.Add(GetCurrentUnitType(uiApp));
                dataSSI.unitTypes.Add(GetCurrentUnitType(uiApp));
                dataSSI.unitTypes.Add(GetCurrentUnitType(uiApp));

                dataSSI.dimensionOffsets.Add(new SelectWidthAndName(defaultDimensionOffsetInFeets,"External Walls (Outside Dimensioning)"));
                dataSSI.dimensionOffsets.Add(new SelectWidthAndName(defaultDimensionOffsetInFeets,"Walls (Internal Dimensioning)"));
                dataSSI.dimensionOffsets.Add(new SelectWidthAndName(defaultDimensionOffsetInFeets,"Grids&Walls"));

                //UserSelectedPoints
                dataSSI.userSelectedPoints.Add(new BoolAndName(false, "External Walls (Outside Dimensioning)"));
                dataSSI.userSelectedPoints.Add(new BoolAndName(false, "Walls (Internal Dimensioning)"));
                dataSSI.userSelectedPoints.Add(new BoolAndName(false, "Grids&Walls"));

                //Measure openings settings
                dataSSI.OpeningMeasureOptions.Add(new MeasureOpeningOptions(false, true, "External Walls (Outside Dimensioning)"));
                dataSSI.OpeningMeasureOptions.Add(new MeasureOpeningOptions(false, true, "Walls (Internal Dimensioning)"));
                dataSSI.OpeningMeasureOptions.Add(new MeasureOpeningOptions(false, true, "Grids&Walls"));

                // Writes the English defaults, replacing any stored file.
                AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);
            }

        }

        /// <summary>
        /// Sets the form position and size from previously saved configuration.
        /// </summary>
        private void SetPosition()
        {
            // The static fields are shared by every instance in the process, and a zero X means
            // the form was never closed. A form that was last closed at X 0 is therefore not
            // restored.
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(formWidth, formHeight);
            }
        }

        /// <summary>
        /// Sets the colors for the data grid based on which dimension lines are enabled in the first row.
        /// Updates the visual appearance of the dimension configuration table.
        /// </summary>
        private void SetTableColors()
        {
            // The bright style goes on editable cells of enabled lines, the gray style on locked
            // cells of disabled lines, and the form colour on row 0 and the label column.
            DataGridViewCellStyle dataGridViewCellStyleBright = new DataGridViewCellStyle();
            dataGridViewCellStyleBright.BackColor = Color.White;
            dataGridViewCellStyleBright.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DataGridViewCellStyle dataGridViewCellStyleGray = new DataGridViewCellStyle();
            dataGridViewCellStyleGray.BackColor = Color.LightGray;
            dataGridViewCellStyleGray.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DataGridViewCellStyle dataGridViewCellStyleAll = new DataGridViewCellStyle();
            dataGridViewCellStyleAll.BackColor = this.BackColor;
            dataGridViewCellStyleAll.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Only row 0 is processed, because of the break at the end of the loop. For each data
            // column, that row's flag styles the whole column.
            foreach (DataGridViewRow r in this.dgData.Rows)
            {
                foreach (DataGridViewColumn c in this.dgData.Columns)
                {
                    // Cell (0,0) and the label column fall through to the neutral style.
                    if (r.Index == 0 && c.Index != 0)
                    {
                        // The row 0 flag decides the column. For example, if column 2 is false in
                        // row 0, rows 1 to 5 of column 2 are set to false, made read-only and
                        // greyed.
                        bool dt = (bool)this.dgData[c.Index,r.Index].Value;
                        if (!dt)
                        {
                            foreach (DataGridViewRow r2 in this.dgData.Rows)
                            {
                                if (r2.Index != 0)
                                {
                                    // These writes go into the bound table and raise
                                    // CellValueChanged. A disabled line therefore also stores
                                    // false for every element row.
                                    this.dgData[c.Index, r2.Index].Value = false;
                                    this.dgData[c.Index, r2.Index].ReadOnly = true;
                                    this.dgData[c.Index, r2.Index].Style = dataGridViewCellStyleGray;
                                }
                                else
                                {
                                    this.dgData[c.Index, r2.Index].Style = dataGridViewCellStyleAll;
                                }
                            }

                        }
                        else
                        {
                            foreach (DataGridViewRow r2 in this.dgData.Rows)
                            {
                                if (r2.Index != 0)
                                {
                                    this.dgData[c.Index, r2.Index].Style = dataGridViewCellStyleBright;
                                    // An enabled line's element cells become editable again. Their
                                    // values are kept as they were.
                                    this.dgData[c.Index, r2.Index].ReadOnly = false;
                                }
                                else
                                {
                                    this.dgData[c.Index, r2.Index].Style = dataGridViewCellStyleAll;
                                }
                            }
                        }
                    }
                    else
                    {
                        this.dgData[c.Index, r.Index].Style = dataGridViewCellStyleAll;
                    }    
                }
                // Leaves after row 0, because the inner loops have already styled every other row.
                break;
            }
            DataGridViewSelectionMode dgValue = this.dgData.SelectionMode;
            this.dgData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgData.SelectionMode = dgValue;
            
            
        }

        /// <summary>
        /// Handles cell value changes in the data grid to update visual formatting.
        /// </summary>
        /// <param name="sender">The data grid view.</param>
        /// <param name="e">Cell event arguments.</param>
        private void dgData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Only a change to a row 0 data cell locks or unlocks its column. Changes in other
            // rows just fall through to the selection-mode reset.
            if(e.RowIndex == 0 && e.ColumnIndex != 0)
            {
                DataGridViewCellStyle dataGridViewCellStyleA = new DataGridViewCellStyle();
                dataGridViewCellStyleA.BackColor = Color.LightGray;
                dataGridViewCellStyleA.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DataGridViewCellStyle dataGridViewCellStyleG = new DataGridViewCellStyle();
                dataGridViewCellStyleG.BackColor = Color.White;
                dataGridViewCellStyleG.Alignment = DataGridViewContentAlignment.MiddleCenter;
                // The new switch value is read from the grid. It is committed early by
                // dgData_CurrentCellDirtyStateChanged.
                bool dt = (bool)dgData[e.ColumnIndex, e.RowIndex].Value;
                if (!dt)
                {
                    foreach (DataGridViewRow r2 in this.dgData.Rows)
                    {
                        if (r2.Index != 0)
                        {
                            // Setting these cells re-enters this handler with RowIndex above 0,
                            // which does nothing except the selection-mode reset.
                            this.dgData[e.ColumnIndex, r2.Index].Value = false;
                            this.dgData[e.ColumnIndex, r2.Index].ReadOnly = true;
                            this.dgData[e.ColumnIndex, r2.Index].Style = dataGridViewCellStyleA;
                        }
                    }

                }
                else
                {
                    foreach (DataGridViewRow r3 in this.dgData.Rows)
                    {
                        if (r3.Index != 0) {
                            // Re-enabling a line restores the white style and editing, but keeps
                            // the false values written when the line was switched off.
                            this.dgData[e.ColumnIndex, r3.Index].Style = dataGridViewCellStyleG;
                            this.dgData[e.ColumnIndex, r3.Index].ReadOnly = false;
                        }
                    }
                }
            }
            
            DataGridViewSelectionMode dgValue = this.dgData.SelectionMode;
            this.dgData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgData.SelectionMode = dgValue;
        }

        /// <summary>
        /// Handles the Close button click event and closes the form.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">Event arguments.</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closing still raises FormClosing, which saves the current preset as the default even
            // on this path.
            this.Close();
        }

        /// <summary>
        /// Checks if the preselected walls have the same orientation.
        /// Validates that all selected walls are parallel for dimension placement.
        /// </summary>
        /// <param name="preselectedWallList">List of preselected walls to check.</param>
        /// <returns>True if all walls have the same orientation, False otherwise.</returns>
        private bool CheckIfWallsIsOneOrientation(List<Wall> preselectedWallList)
        {
            // Every wall is compared with the first one, including the first with itself. The list
            // must be non-empty, and each location curve must be a Line for the parallel test.
            Line wallCurveCurve1 = LocationUtils.GetLocationCurveCurve(preselectedWallList[0]) as Line;
            foreach(Wall w in preselectedWallList)
            {
                Line wallCurveCurve2 = LocationUtils.GetLocationCurveCurve(w) as Line;
                // One non-parallel wall is enough to stop the check with false.
                if (!IsLinesParallel(wallCurveCurve1, wallCurveCurve2))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determines if two lines are parallel within a tolerance value.
        /// Uses cross product calculation to check for parallelism.
        /// </summary>
        /// <param name="line1">First line to check.</param>
        /// <param name="line2">Second line to check.</param>
        /// <returns>True if lines are parallel within tolerance, False otherwise.</returns>
        public bool IsLinesParallel(Line line1, Line line2)
        {
            // Directions are normalised, so the cross product length equals the sine of the angle
            // between the lines. The result does not depend on the lines' lengths.
            XYZ p1l1 = line1.GetEndPoint(0);
            XYZ p2l1 = line1.GetEndPoint(1);
            XYZ l1Direction = p2l1 - p1l1;
            l1Direction = l1Direction.Normalize();

            XYZ p1l2 = line2.GetEndPoint(0);
            XYZ p2l2 = line2.GetEndPoint(1);
            XYZ l2Direction = p2l2 - p1l2;
            l2Direction = l2Direction.Normalize();

            double crossProdLenth = l1Direction.CrossProduct(l2Direction).GetLength();
            // The squared sine is tested against 0.001, which accepts a sine below about 0.0316,
            // roughly 1.8 degrees. Lines pointing opposite ways count as parallel, since the sine
            // of 180 degrees is 0. Perpendicular lines give 1 and fail.
            double crossProdLenthSqurt = Math.Pow(l1Direction.CrossProduct(l2Direction).GetLength(), 2);
            if (Math.Abs(crossProdLenthSqurt) < 0.001)
            {
                return true;
            }
            else
            { 
                return false;
            }
        }

        /// <summary>
        /// Handles column addition event in the data grid.
        /// Sets the column sort mode to non-sortable.
        /// </summary>
        /// <param name="sender">The data grid view.</param>
        /// <param name="e">Column event arguments.</param>
        private void dgData_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        { 
                // Sorting is disabled because meaning depends on row position. Row 0 must stay the
                // switch row and rows 1 to 5 the element rows.
                e.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        /// <summary>
        /// Handles the current cell dirty state change event.
        /// Commits the current edit to ensure data consistency.
        /// </summary>
        /// <param name="sender">The data grid view.</param>
        /// <param name="e">Event arguments.</param>
        private void dgData_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits a checkbox edit as soon as the cell turns dirty, so CellValueChanged fires
            // on the click rather than when the cell loses focus.
            this.dgData.EndEdit();
        }

        /// <summary>
        /// Handles the Save As button click event.
        /// Saves the current configuration with a new name.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">Event data containing event information.</param>
        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            // An empty name means the name dialog was cancelled, and nothing is saved.
            string name = GetPressetName(Localization.GetString("buttonSaveAs"));
            if (name == "")
            {
                return;
            }
            DataView dataView = (DataView)this.dgData.DataSource;
            // The copy takes the new name, so the preset bound to the grid is left unchanged in
            // the file.
            DataTable dtt = dataView.Table.Copy();
            dtt.TableName = name;
            dtt.AcceptChanges();
            // settings
            DataSetSerializationInfo dataSSI = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);

            if (dataSSI != null)
            {
                // A new name appends the table at the end of Ds, and CopyOtherPartOfConfiguration
                // appends one entry to every list. The positional lists stay aligned with the
                // table order.
                if (!dataSSI.Ds.Tables.Contains(dtt.TableName))
                {
                    DataSet ds = dataSSI.Ds;

                    CopyPartOfConfiguration(dtt);
                    ds.Tables.Add(dtt.Copy());
                    CopyOtherPartOfConfiguration(name, dataSSI);
                    // If this is the only stored table, it also becomes the default.
                    if (ds.Tables.Count == 1)
                    {
                        dataSSI.DefaultTableName = dtt.TableName;
                    }
                    AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);
                }
                else
                {
                    // An existing name is overwritten. Its old table and all its list entries are
                    // removed, then re-added at the end.
                    foreach (DataTable dt in dataSSI.Ds.Tables)
                    { 
                        if (dt.TableName == dtt.TableName)
                        {
                            this.RemoveConfiguration(dataSSI, dt.TableName);
                            break;   
                        }    
                    }

                    CopyPartOfConfiguration(dtt);
                    dataSSI.Ds.Tables.Add(dtt.Copy());
                     
                    CopyOtherPartOfConfiguration(name, dataSSI);
                    AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);
                }
                
            }
            else
            {
                // With no stored file, this preset alone forms a new file and becomes its default.
                DataSet ds = new DataSet();
                CopyPartOfConfiguration(dtt);
                ds.Tables.Add(dtt);
                DataSetSerializationInfo dataSSINew = new DataSetSerializationInfo(ds, dtt.TableName);
                CopyOtherPartOfConfiguration(name, dataSSINew);
                AppDomainUtils.ApplicationData.SerializeXml(dataSSINew, PreselectedWallDimensioningXML.xmlFileName);
            }

            // The grid is rebound to the table just read from disk, so later edits go into the
            // saved copy.
            DataSetSerializationInfo savedSSI = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            if (savedSSI != null)
            {
                this.dgData.DataSource = savedSSI.Ds.Tables[name].DefaultView;
                this.dataTView = savedSSI.Ds.Tables[name].DefaultView;
                FillFieldsByConfiguration(name, savedSSI);
                // Fills the textboxes from the saved values, then rebuilds the combo box with the
                // new name selected.
                SetConfigurationDataSource(name, savedSSI);
            }
            // A preset exists now, so Rename, Delete and Default are enabled.
            this.buttonRename.Enabled = true;
            this.buttonDelete.Enabled = true;
            this.buttonDefault.Enabled = true;
        }

        private void RemoveConfiguration(DataSetSerializationInfo dataSSI, string tableName)
        {
            // The index must be taken before the table is removed, because filteringCategories and
            // unitTypes are aligned with table positions. Removing the table at index 1 of 3 drops
            // entry 1 from both lists, so the entries for tables 0 and 2 line up with their new
            // positions 0 and 1. The table must exist, since IndexOf returns -1 otherwise.
            int currentIndex = dataSSI.Ds.Tables.IndexOf(tableName);
            dataSSI.filteringCategories.RemoveAt(currentIndex);
            dataSSI.filteringCategoriesAndName = this.RemoveByName(dataSSI.filteringCategoriesAndName, tableName);
            dataSSI.selectingWidth = this.RemoveByNameSelecting(dataSSI.selectingWidth, tableName);
            dataSSI.unitTypes.RemoveAt(currentIndex);
            dataSSI.dimensionOffsets = this.RemoveByNameSelecting(dataSSI.dimensionOffsets, tableName);
            dataSSI.userSelectedPoints = this.RemoveByNameUserPoints(dataSSI.userSelectedPoints, tableName);
            dataSSI.OpeningMeasureOptions = this.RemoveByName(dataSSI.OpeningMeasureOptions, tableName);
            // The table is removed last, after every list entry keyed by its position or name is
            // gone.
            dataSSI.Ds.Tables.Remove(tableName);
        }

        /// <summary>
        /// Builds a new list without any entry named p, keeping the order of the rest. Every
        /// matching entry is dropped.
        /// </summary>
        private List<BoolAndName> RemoveByNameUserPoints(List<BoolAndName> list, string p)
        {
            List<BoolAndName> boolAndName = new List<BoolAndName>();
            foreach(BoolAndName ba in list)
            {
                if( ba.name != p)
                {
                    boolAndName.Add(ba);
                }
            }
            return boolAndName;
        }
        /// <summary>
        /// Builds a new list without the OpeningMeasureOptions entries whose Name equals p. The
        /// order of the rest is kept.
        /// </summary>
        private List<MeasureOpeningOptions> RemoveByName(List<MeasureOpeningOptions> list, string p)
        {
            List<MeasureOpeningOptions> measureOpeningOptions = new List<MeasureOpeningOptions>();
            foreach (MeasureOpeningOptions fca1 in list)
            {
                if (fca1.Name != p)
                {
                    measureOpeningOptions.Add(fca1);
                }
            }
            return measureOpeningOptions;
        }

        /// <summary>
        /// Lists the stored table names alphabetically. Selecting pressetName raises
        /// SelectedIndexChanged, which reloads the grid for that preset.
        /// </summary>
        private void SetConfigurationDataSource(string pressetName, DataSetSerializationInfo newSSI)
        {
            IList<string> collection = new List<string>();
            foreach (DataTable table in newSSI.Ds.Tables)
            {
                collection.Add(table.TableName);
            }
            collection = collection.OrderBy(x => x).ToList();
            this.dimensionPresetComboBox.DataSource = collection;

            this.dimensionPresetComboBox.SelectedText = pressetName;
            this.dimensionPresetComboBox.SelectedItem = pressetName;
        }

        /// <summary>
        /// Appends one entry to every list from the current controls, with no duplicate check.
        /// Callers must first remove the old entries for the name and add the table at the end of
        /// Ds, so positional entries line up.
        /// </summary>
        private void CopyOtherPartOfConfiguration(string pressetName, DataSetSerializationInfo dataSSI)
        {
            dataSSI.filteringCategories.Add(this.GetSelectingFilters());
            dataSSI.filteringCategoriesAndName.Add(new FilteringCategoriesAndName(checkBoxFilterByOrentation.Checked, checkBoxFilterByFunction.Checked, checkBoxFilterByType.Checked, pressetName));
            dataSSI.selectingWidth.Add(new SelectWidthAndName(this.GetSelectingWidthAsString(), pressetName));
            dataSSI.dimensionOffsets.Add(new SelectWidthAndName(this.GetDimensionOffsetAsString(), pressetName));
            // The stored unit type is taken from the active document's length format at the time
            // of saving.
            dataSSI.unitTypes.Add(this.GetCurrentUnitType());
            dataSSI.userSelectedPoints.Add(new BoolAndName(checkBoxUserSelectedPoint.Checked, pressetName));
            dataSSI.OpeningMeasureOptions.Add(new MeasureOpeningOptions(checkBoxMeasureCenter.Checked, checkBoxMeasureSides.Checked, pressetName));
        }

        /// <summary>
        /// Despite its name, this returns a number. Negative input gives 0, unparsable input gives
        /// 0 as well, and other input is converted with Document_Length_DUT_ToApi against the
        /// active document.
        /// </summary>
        private double GetDimensionOffsetAsString()
        {
            double dimensionOffset;
            try
            {
                dimensionOffset = double.Parse(textBoxDimensionOffsetFromWall.Text);
                if (dimensionOffset < 0)
                {
                    return 0;
                }
                dimensionOffset = dimensionOffset.Document_Length_DUT_ToApi( uiApp.ActiveUIDocument.Document);
                return dimensionOffset;
            }
            catch (Exception)
            {
                dimensionOffset = 0;
                return dimensionOffset;
            }
        }

        /// <summary>
        /// These three values are stored on the DataTable itself, in its DisplayExpression, Prefix
        /// and Namespace properties, so they are serialised with the table inside the DataSet.
        /// </summary>
        private void CopyPartOfConfiguration(DataTable dtt)
        {
            dtt.DisplayExpression = this.GetMeasuredHeightAsString();
            dtt.Prefix = this.checkBoxJoinElementsInSameChain.Checked.ToString();
            dtt.Namespace = this.GetWallSelectingOffsetAsString();
        }

        /// <summary>
        /// Returns a new list without the SelectWidthAndName entries named p. Both the width list
        /// and the offset list use it.
        /// </summary>
        private List<SelectWidthAndName> RemoveByNameSelecting(List<SelectWidthAndName> list, string p)
        {
            List<SelectWidthAndName> fCAList = new List<SelectWidthAndName>();
            foreach (SelectWidthAndName fca1 in list)
            {
                if (fca1.name != p)
                {
                    fCAList.Add(fca1);
                }
            }
            return fCAList;
        }

        /// <summary>
        /// The positional filter entry is built from the Center, Sides and filter-by-type
        /// checkboxes, in that argument order.
        /// </summary>
        private FilteringCategories GetSelectingFilters()
        {
            FilteringCategories filteringCategories = new FilteringCategories(checkBoxMeasureCenter.Checked, checkBoxMeasureSides.Checked, checkBoxFilterSelectingWallsByType.Checked);
            return filteringCategories;
        }

        private bool IsNeededTextboxesFilled()
        {
            string selectingWallsOffsetAsString = this.GetWallSelectingOffsetAsString();
            string measuringHeightAsString = this.GetMeasuredHeightAsString();
            return true;
        }

        /// <summary>
        /// Gets the measured height value as a string, converted from user input.
        /// </summary>
        /// <returns>Measured height as string, or "0" if input is invalid.</returns>
        private string GetMeasuredHeightAsString()
        {
            // The result is text formatted in the current culture. GetValueAsUnitType reads it
            // back with double.Parse in the same culture.
            double measuredHeight;
            try
            {
                measuredHeight = double.Parse(tbMeasuringHeight.Text);
                // Negative input is stored as "0" instead of being rejected. Rejection is left to
                // the Validating handler.
                if (measuredHeight < 0)
                {
                    return 0.ToString();
                }
                measuredHeight = measuredHeight.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                return measuredHeight.ToString();
            }
            catch (Exception)
            {
                measuredHeight = 0;
                return measuredHeight.ToString();
            }
        }

        /// <summary>
        /// Gets the selecting width value converted from user input to internal units.
        /// </summary>
        /// <returns>The selecting width, or 0 if input is invalid.</returns>
        private double GetSelectingWidthAsString()
        {
            double selectingWidth;
            try
            {
                selectingWidth = double.Parse(tbWallSelectingWidth.Text);
                if (selectingWidth < 0)
                {
                    return 0;
                }
                selectingWidth = selectingWidth.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                return selectingWidth;
            }
            catch (Exception)
            {
                selectingWidth = 0;
                return selectingWidth;
            }
        }

        /// <summary>
        /// Gets the wall selecting offset value as a string.
        /// </summary>
        /// <returns>The wall selecting offset as string, or int.MaxValue.ToString() if input is invalid.</returns>
        private string GetWallSelectingOffsetAsString()
        {
            // Negative or unparsable input gives int.MaxValue as text. Other input is rounded to
            // one decimal before conversion, so "2.46" is stored as the converted value of 2.5.
            double wallSelectingOffset;
            try
            {
                wallSelectingOffset = double.Parse(tbWallSelectingOffset.Text);
                if (wallSelectingOffset < 0)
                {
                    return int.MaxValue.ToString();
                }
                wallSelectingOffset = Math.Round(wallSelectingOffset,1);
                wallSelectingOffset = wallSelectingOffset.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                return wallSelectingOffset.ToString();
            }
            catch (Exception)
            {
                wallSelectingOffset = int.MaxValue;
                return wallSelectingOffset.ToString();
            }
        }

        /// <summary>
        /// Shows the name dialog modally. Any result other than OK gives an empty string, which
        /// every caller treats as "do nothing".
        /// </summary>
        private string GetPressetName(string caption)
        {
            FormGetValue getNumber = new FormGetValue(caption, typeof(string));
            getNumber.labelValue.Text = Localization.GetString("globalCaptionEnterConfigName");
            getNumber.ShowDialog();

            if (getNumber.DialogResult == DialogResult.OK)
            {
                return getNumber.ReturnValue;
            }
            else
            { 
                return "";
            }
          
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            bool joinDimensionedElementsInOneChainState = this.checkBoxJoinElementsInSameChain.Checked;

            DataView dataView = (DataView)this.dgData.DataSource;

            // Save writes the grid over the preset currently selected in the combo box.
            DataTable dtt = dataView.Table.Copy();
            dtt.TableName = (string)dimensionPresetComboBox.SelectedItem;
            dtt.AcceptChanges();
            
            DataSetSerializationInfo dataSSI = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);

            if (dataSSI != null)
            {
                    // If the selected name is not in the file, Save asks for a name like Save As
                    // does, and appends the preset under that name.
                    if (!dataSSI.Ds.Tables.Contains(dtt.TableName))
                    {
                        string pressetName = GetPressetName(Ac.Mui.Localization.GetString("buttonSaveAs"));
                        if (pressetName == "")
                        {
                            return;
                        }
                        dtt.TableName = pressetName;
                        DataSet ds = dataSSI.Ds;
                        CopyPartOfConfiguration(dtt);
                        DataTable dt = dtt.Copy();
                        ds.Tables.Add(dt);
                        CopyOtherPartOfConfiguration(pressetName, dataSSI);
                        AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);
                    }
                    else
                    {
                        // For a stored name, the old table and all its list entries are removed
                        // first. The new copy and entries are then appended, keeping the
                        // positional lists aligned.
                        foreach (DataTable dt in dataSSI.Ds.Tables)
                        {
                            if (dt.TableName == dtt.TableName)
                            {
                                this.RemoveConfiguration(dataSSI,dt.TableName);
                                break;

                            }
                        }
                        CopyPartOfConfiguration(dtt);
                        DataTable dt1 = dtt.Copy();
                        dataSSI.Ds.Tables.AddRange(new DataTable[] { dt1 });
                        
                        CopyOtherPartOfConfiguration(dtt.TableName, dataSSI);
                        
                        // Unlike Save As, Save leaves the grid binding and the combo box as they
                        // are.
                        AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);
                    }
            }
        }


        /// <summary>
        /// Returns a new filter list without the entries named p, keeping the order of the rest.
        /// </summary>
        private List<FilteringCategoriesAndName> RemoveByName(List<FilteringCategoriesAndName> list, string p)
        {
            List<FilteringCategoriesAndName> fCAList = new List<FilteringCategoriesAndName>();
            foreach (FilteringCategoriesAndName fca1 in list)
            {
                if (fca1.name != p)
                {
                    fCAList.Add(fca1);
                }
            }
            return fCAList;
        }

        private FilteringCategoriesAndName GetSelectingFiltersAndName()
        {
            // The entry is named after the combo box selection, not after a name passed in.
            return  new FilteringCategoriesAndName(checkBoxFilterByOrentation.Checked, checkBoxFilterByFunction.Checked, checkBoxFilterByType.Checked, (string)dimensionPresetComboBox.SelectedItem );
        }

        private ForgeTypeId GetCurrentUnitType()
        {
         // Reads the unit type that the active document's Units use to format lengths.
         return this.uiApp.ActiveUIDocument.Document.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
        }

        private static ForgeTypeId GetCurrentUnitType(UIApplication uiApp)
        {
            // The static copy serves InitializeDefaultConfiguration, which has no form instance.
            return uiApp.ActiveUIDocument.Document.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
        }

        /// <summary>
        /// Sets the current configuration as the default configuration.
        /// </summary>
        private void SetDefaultConifguration()
        {
            // Runs on every close and after the last preset is deleted. It saves the grid and the
            // three table-level values under the selected name and makes that preset the default.
            try {
                DataView dataView = (DataView)this.dgData.DataSource;

                // Unlike the other handlers, this commits row changes on the bound table itself
                // before copying.
                dataView.Table.AcceptChanges();
                DataTable dtt = dataView.Table.Copy();
                dtt.DisplayExpression = this.GetMeasuredHeightAsString();
                dtt.Prefix = checkBoxJoinElementsInSameChain.Checked.ToString();
                dtt.Namespace = GetWallSelectingOffsetAsString();
                dtt.TableName = (string) dimensionPresetComboBox.SelectedItem;
                dtt.AcceptChanges();

                DataSetSerializationInfo dataSSI = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);

                if (dataSSI != null)
                {

                    // A name not yet stored is added, and a new DataSetSerializationInfo built
                    // from the updated Ds, with this name as default, is written.
                    if (!dataSSI.Ds.Tables.Contains(dtt.TableName))
                    {
                        dataSSI.Ds.Tables.Add(dtt);
                        DataSetSerializationInfo dataSSIEmpty = new DataSetSerializationInfo(dataSSI.Ds, dtt.TableName);
                        AppDomainUtils.ApplicationData.SerializeXml(dataSSIEmpty, PreselectedWallDimensioningXML.xmlFileName);
                    }
                    else
                    {
                        foreach (DataTable dt in dataSSI.Ds.Tables)
                        {
                            if (dt.TableName == dtt.TableName)
                            {
                                // Removing and re-adding moves the preset to the end of Ds.Tables,
                                // so its positional entries are moved to the end as well.
                                int index = dataSSI.Ds.Tables.IndexOf(dt.TableName);
                                // These checks keep the move from failing when the file holds
                                // fewer positional entries than tables.
                                if (index < dataSSI.filteringCategories.Count)
                                {
                                    var filters = dataSSI.filteringCategories[index];
                                    dataSSI.filteringCategories.RemoveAt(index);
                                    dataSSI.filteringCategories.Add(filters);
                                }
                                if (index < dataSSI.unitTypes.Count)
                                {
                                    var unitType = dataSSI.unitTypes[index];
                                    dataSSI.unitTypes.RemoveAt(index);
                                    dataSSI.unitTypes.Add(unitType);
                                }
                                // The table is removed only after its positional entries have
                                // moved, because the index comes from Ds.Tables.
                                dataSSI.Ds.Tables.Remove(dt.TableName);
                                break;

                            }
                        }
                        dataSSI.Ds.Tables.Add(dtt);
                        // The re-added preset becomes the default shown on the next load.
                        dataSSI.DefaultTableName = dtt.TableName;
                        AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);
                    }
                }
                else
                {
                    // With no file, for example right after the last preset was deleted, the grid
                    // is saved as a preset named "Empty".
                    DataSet ds = new DataSet();
                    dtt.TableName = "Empty";
                    CopyPartOfConfiguration(dtt);
                    ds.Tables.Add(dtt);
                    DataSetSerializationInfo dataSSIEmpty = new DataSetSerializationInfo(ds, dtt.TableName);
                    CopyOtherPartOfConfiguration(dtt.TableName, dataSSIEmpty);
                    AppDomainUtils.ApplicationData.SerializeXml(dataSSIEmpty, PreselectedWallDimensioningXML.xmlFileName);
                }
            }
            catch (Exception ex)
            {
                // Any exception is only written to the debug output, so closing and deleting carry
                // on.
                Debug.WriteLine("Exception in: " + ex.TargetSite.Name +". " + "Message: " + ex.Message);
            }
                        
        }

        /// <summary>
        /// This button is created hidden in InitializeComponent, while Save As and
        /// RefreshConfigurationComboBox enable it. Its handler replaces the selected table and
        /// marks it as the default.
        /// </summary>
        private void buttonDefault_Click(object sender, EventArgs e)
        {
            DataView dataView = (DataView)this.dgData.DataSource;

            DataTable dtt = dataView.Table.Copy();
            CopyPartOfConfiguration(dtt);
            dtt.TableName = (string)this.dimensionPresetComboBox.SelectedItem;
            dtt.AcceptChanges();
            // settings
            DataSetSerializationInfo dataSSI = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);

            if (dataSSI != null)
            {

                if (!dataSSI.Ds.Tables.Contains(dtt.TableName))
                {
                    // A name not yet stored is added as a table, and a new
                    // DataSetSerializationInfo is written with that name as the default.
                    dataSSI.Ds.Tables.Add(dtt);
                    DataSetSerializationInfo dataSSINEw = new DataSetSerializationInfo(dataSSI.Ds, dtt.TableName);
                    AppDomainUtils.ApplicationData.SerializeXml(dataSSINEw, PreselectedWallDimensioningXML.xmlFileName);
                }
                else
                {
                    foreach (DataTable dt in dataSSI.Ds.Tables)
                    {
                        if (dt.TableName == dtt.TableName)
                        {
                            // Only the table is swapped here. The list entries for the preset are
                            // left as they are.
                            dataSSI.Ds.Tables.Remove(dt.TableName);
                            break;

                        }
                    }
                    dataSSI.Ds.Tables.Add(dtt);
                    dataSSI.DefaultTableName = dtt.TableName;
                    AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);
                }
            }
            else
            {
                DataSet ds = new DataSet();
                ds.Tables.Add(dtt);
                DataSetSerializationInfo dataSSINEw = new DataSetSerializationInfo(ds, dtt.TableName);
                AppDomainUtils.ApplicationData.SerializeXml(dataSSINEw, PreselectedWallDimensioningXML.xmlFileName);
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // The preset to delete is taken from the combo box selection.
            string pressetName = (string) dimensionPresetComboBox.SelectedItem;

            DataSetSerializationInfo dataSSI = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            if (dataSSI != null)
            {
                // The loop stops after the first match, because table names are unique in a
                // DataSet.
                foreach (DataTable dt in dataSSI.Ds.Tables)
                {
                    if (dt.TableName == pressetName)
                    {
                        this.RemoveConfiguration(dataSSI, dt.TableName);
                        break;
                    }
                }
                if (dataSSI.Ds.Tables.Count != 0)
                {
                    // If the deleted preset was the default, the default passes to the first table
                    // in Ds order, which need not be the first name in the combo box.
                    if (pressetName == dataSSI.DefaultTableName)
                        dataSSI.DefaultTableName = dataSSI.Ds.Tables[0].TableName;
                }
                else
                {
                    // With no presets left, the combo box is emptied and the preset buttons are
                    // disabled.
                    IList<string> items = new List<string>();
                    this.dimensionPresetComboBox.DataSource = items;
                    this.buttonRename.Enabled = false;
                    this.buttonDelete.Enabled = false;
                    this.buttonRename.Enabled = false;
                    
                }
                AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);

            }
            // The file is read again, so the grid and combo box show what was actually written.
            dataSSI = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            if (dataSSI != null)
            { 
                if (dataSSI.Ds.Tables.Count != 0)
                {
                    // The grid is rebound to the default preset and the textboxes are filled from
                    // it, before the combo box is rebuilt.
                    this.dgData.DataSource = dataSSI.Ds.Tables[dataSSI.DefaultTableName].DefaultView;
                    FillFieldsByConfiguration(dataSSI.DefaultTableName, dataSSI);
                    IList<string> collection = new List<string>();
                    foreach (DataTable dtt in dataSSI.Ds.Tables)
                    {
                        collection.Add(dtt.TableName);
                    }
                    collection = collection.OrderBy(x => x).ToList();
                    this.dataTView = dataSSI.Ds.Tables[dataSSI.DefaultTableName].DefaultView;
                    this.dimensionPresetComboBox.DataSource =  collection;
                    this.dimensionPresetComboBox.SelectedText = dataSSI.DefaultTableName;
                    this.dimensionPresetComboBox.SelectedItem = dataSSI.DefaultTableName;
                }
                else
                {
                    // If the file now holds no presets, it is deleted. SetDefaultConifguration
                    // then finds no file and saves the grid as "Empty", and the load handler
                    // reruns to rebind the form to it.
                    if(dataSSI.Ds.Tables.Count == 0)
                    {
                        dataSSI.DefaultTableName = "";
                        AppDomainUtils.ApplicationData.DeleteFile(PreselectedWallDimensioningXML.xmlFileName);
                        SetDefaultConifguration();                        this.dimensionPresetComboBox.SelectedText = "";
                        this.dimensionPresetComboBox.SelectedItem = "";
                        WallDimensioningConfiguration_Load(null, null);
                    }

                }
            }
        }
        private void dimensionPresetComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This also fires when the DataSource is assigned or SelectedItem is set in code, not
            // only on user picks.
            ComboBox sol = (ComboBox) sender;
            DataTable dt = new DataTable();
            // The preset is reloaded from disk, so grid edits not saved for the previously shown
            // preset are lost. The one exception is the preset shown at closing, which FormClosing
            // saves.
            DataSetSerializationInfo dataSSI = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            if (dataSSI != null)
            { 
                // An empty selection, as after the list is cleared, leaves the grid binding
                // unchanged. The table is still recoloured.
                if ((string)sol.SelectedItem != "")
                {
                    this.dgData.DataSource = dataSSI.Ds.Tables[(string)sol.SelectedItem].DefaultView;
                    FillFieldsByConfiguration((string)sol.SelectedItem, dataSSI);
                }
            }
            SetTableColors();
        }

        /// <summary>
        /// Copies every stored value of the named preset into the controls. The table-level values
        /// come from Ds.Tables, and the others from the lists.
        /// </summary>
        private void FillFieldsByConfiguration(string configurationName, DataSetSerializationInfo ds)
        {
            this.tbMeasuringHeight.Text = GetValueAsUnitType(configurationName, ds);
            this.tbWallSelectingOffset.Text = GetValueAsUnitTypeDepth(configurationName, ds); 
            this.tbWallSelectingWidth.Text = GetValueAsUnitTypeWidth(configurationName, ds);
            this.textBoxDimensionOffsetFromWall.Text = GetValueAsUnitDimOffset(configurationName, ds);
            // Prefix must parse as a boolean. Unlike the unit readers, this line has no try block.
            this.checkBoxJoinElementsInSameChain.Checked = bool.Parse(ds.Ds.Tables[configurationName].Prefix);
            this.checkBoxUserSelectedPoint.Checked = GetUserSelectedPoint(configurationName, ds);
            this.checkBoxMeasureCenter.Checked = WallDimensioningConfigurationForm.GetMeasureOpeningCenter(configurationName, ds);
            this.checkBoxMeasureSides.Checked = WallDimensioningConfigurationForm.GetMeasureOpeningSides(configurationName, ds);
            int indexOfCurrentTable = ds.Ds.Tables.IndexOf(configurationName);
            // The sorted copy only changes which entry GetByName falls back to when the name is
            // missing: the alphabetically first one. The list must not be empty.
            List<FilteringCategoriesAndName> fcaList = ds.filteringCategoriesAndName.OrderBy(x => x.name).ToList();
                this.checkBoxFilterSelectingWallsByType.Checked = this.GetByName(configurationName, fcaList).structural;
            // Hellper.GetSelectBySettings supplies the entry whose flags fill the three filter
            // checkboxes: architectural to Orientation, mechanical to Function and structural to
            // Type.
            FilteringCategoriesAndName fc =  Hellper.GetSelectBySettings(configurationName, fcaList);
            this.checkBoxFilterByOrentation.Checked = fc.architectural;
            this.checkBoxFilterByFunction.Checked = fc.mechanical;
            this.checkBoxFilterByType.Checked = fc.structural;
        }

        /// <summary>
        /// Returns the flag of the first entry with the matching name, and false when no entry
        /// matches.
        /// </summary>
        private bool GetUserSelectedPoint(string configurationName, DataSetSerializationInfo ds)
        {
            foreach(BoolAndName ba in ds.userSelectedPoints)
            {
                if (ba.name == configurationName)
                {
                    return ba.userSelectedPoint;
                }
            }
            return false;
        }

        /// <summary>
        /// This is public static so other code can read a preset's center setting without a form. A
        /// missing name gives false.
        /// </summary>
        public static bool GetMeasureOpeningCenter(string configurationName, DataSetSerializationInfo ds)
        {
            foreach (MeasureOpeningOptions ba in ds.OpeningMeasureOptions)
            {
                if (ba.Name == configurationName)
                {
                    return ba.MeasureCenter;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the sides flag of the first entry with a matching Name, and false when none
        /// matches.
        /// </summary>
        public static bool GetMeasureOpeningSides(string configurationName, DataSetSerializationInfo ds)
        {
            foreach (MeasureOpeningOptions ba in ds.OpeningMeasureOptions)
            {
                if (ba.Name == configurationName)
                {
                    return ba.MeasureSides;
                }
            }
            return false;
        }

        /// <summary>
        /// The stored offset is converted with Document_Length_DUT_FromApi and rounded to one
        /// decimal. Any exception, including an empty offset list, leaves the textbox blank.
        /// </summary>
        private string GetValueAsUnitDimOffset(string name, DataSetSerializationInfo ds)
        {
            try
            {
                SelectWidthAndName ph = GetByNameWidth(name, ds.dimensionOffsets);
                double measuredHeight = 0;
                measuredHeight = ph.selectingWidth.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document, -1);
                measuredHeight = Math.Round(measuredHeight, 1);
                return measuredHeight.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Falls back to the first entry when no name matches. An empty list makes the fallback
        /// throw, and the calling try block turns that into an empty textbox.
        /// </summary>
        private SelectWidthAndName GetByNameWidth(string p, List<SelectWidthAndName> fca)
        {
            foreach (SelectWidthAndName fca1 in fca)
            {
                if (fca1.name == p)
                {
                    return fca1;
                }
            }
            return fca[0];
        }

        /// <summary>
        /// Also falls back to the first entry when the name is missing. For an empty list the
        /// fallback throws, and FillFieldsByConfiguration does not catch it.
        /// </summary>
        private FilteringCategoriesAndName GetByName(string p, List<FilteringCategoriesAndName> fca)
        {
            foreach (FilteringCategoriesAndName fca1 in fca)
            {
                if (fca1.name == p)
                {
                    return fca1;
                }
            }
            return fca[0];

        }
        /// <summary>
        /// Reads the measuring height from the table's DisplayExpression and gives it back in
        /// document units, rounded to one decimal. A missing table or unparsable text gives an
        /// empty string.
        /// </summary>
        private string GetValueAsUnitType(string p, DataSetSerializationInfo ds)
        {
            try
            {
                int indexDimElement = ds.Ds.Tables.IndexOf(p);
                double d = double.Parse(ds.Ds.Tables[p].DisplayExpression);
                double measuredHeight = 0;
                measuredHeight = d.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document, -1);
                measuredHeight = Math.Round(measuredHeight, 1);
                return measuredHeight.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Reads the wall selecting offset from the table's Namespace. A stored int.MaxValue passes
        /// through the same conversion and rounding.
        /// </summary>
        private string GetValueAsUnitTypeDepth(string p, DataSetSerializationInfo ds)
        {
            try
            {
                int indexDimElement = ds.Ds.Tables.IndexOf(p);
                double d = double.Parse(ds.Ds.Tables[p].Namespace);
                double measuredHeight = 0;
                measuredHeight = d.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document, -1);
                measuredHeight = Math.Round(measuredHeight, 1);
                return measuredHeight.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// The width comes from the name-keyed selectingWidth list and is converted the same way as
        /// the offset.
        /// </summary>
        private string GetValueAsUnitTypeWidth(string name, DataSetSerializationInfo ds)
        {
            try
            {
                SelectWidthAndName ph = GetByNameWidth(name, ds.selectingWidth);
                double measuredHeight = 0;
                measuredHeight = ph.selectingWidth.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document, -1);
                measuredHeight = Math.Round(measuredHeight, 1);
                return measuredHeight.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Every way of closing the form, including Insert Dimension and Close, saves the selected
        /// preset as the default. The position is then kept in static fields for SetPosition.
        /// </summary>
        private void WallDimensioningConfiguration_FormClosing(object sender, FormClosingEventArgs e)
        {
            SetDefaultConifguration();
            locationX = this.Location.X;
            locationY = this.Location.Y;
            formHeight = this.Height;
            formWidth = this.Width;
        }

        /// <summary>
        /// Setting e.Cancel keeps focus in the box until the value parses and is not negative. On a
        /// parse failure this handler shows a fixed English message and leaves the colour
        /// unchanged.
        /// </summary>
        private void tbMeasuringHeight_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                double num = double.Parse(tbMeasuringHeight.Text);
                if (num < 0)
                {
                    this.tbMeasuringHeight.BackColor = Color.Red;
                    e.Cancel = true;
                    MessageBox.Show(Localization.GetString("messageEnterPositiveNumber"));
                }
                else
                {
                    this.tbMeasuringHeight.BackColor = Color.White;
                }
            }
            catch (FormatException)
            {
                e.Cancel = true;
                MessageBox.Show("You need to enter a positive number");
            }
        }

        /// <summary>
        /// Negative or unparsable input turns the box red and keeps focus there. A later valid
        /// entry turns it white again.
        /// </summary>
        private void tbWallSelectingOffset_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                double num = double.Parse(tbWallSelectingOffset.Text);
                if (num < 0)
                {
                    this.tbWallSelectingOffset.BackColor = Color.Red;
                    e.Cancel = true;
                    MessageBox.Show(Localization.GetString("messageEnterPositiveNumber"));
                }
                else
                {
                    this.tbWallSelectingOffset.BackColor = Color.White;
                }
            }
            catch (FormatException)
            {
                this.tbWallSelectingOffset.BackColor = Color.Red;
                e.Cancel = true;
                MessageBox.Show("You need to enter a positive number");
            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rename saves the grid and the current controls under the new name and drops the old
        /// preset. An empty name means the dialog was cancelled.
        /// </summary>
        private void buttonRename_Click(object sender, EventArgs e)
        {             
            string oldName = (string) dimensionPresetComboBox.SelectedItem;
            string name = GetPressetName(Ac.Mui.Localization.GetString("buttonRename"));
            if(name == "")
            {
                return;
            }

            bool joinDimensionedElementsInOneChainState = this.checkBoxJoinElementsInSameChain.Checked;
            DataView dataView = (DataView)this.dgData.DataSource;
            DataTable dtt = dataView.Table.Copy();
            dtt.TableName = name;
            dtt.AcceptChanges();
            DataSetSerializationInfo dataSSI = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            if (dataSSI != null)
            {
                // Renaming works only to a name not yet stored. Otherwise a warning is shown and
                // nothing changes.
                if (!dataSSI.Ds.Tables.Contains(name))
                {
                    DataTable dtt1 = dataSSI.Ds.Tables[oldName];
                    // The default follows the rename, so the renamed preset stays the default if
                    // it was one.
                    if (dataSSI.DefaultTableName == oldName)
                    {
                        dataSSI.DefaultTableName = name;
                    }
                    // All entries under the old name are removed, then the renamed copy and fresh
                    // entries from the controls are appended.
                    this.RemoveConfiguration(dataSSI, oldName);

                    CopyPartOfConfiguration(dtt);
                    DataTable dt = dtt.Copy();
                    dataSSI.Ds.Tables.Add(dt);
                    CopyOtherPartOfConfiguration(name, dataSSI);
                    dataSSI.unitTypes.Add(this.GetCurrentUnitType());
                    AppDomainUtils.ApplicationData.SerializeXml(dataSSI, PreselectedWallDimensioningXML.xmlFileName);
                    // The form is rebound to the renamed preset and the combo box is rebuilt with
                    // it selected.
                    this.RefreshConfigurationComboBox(name);
                }
                else
                {
                    string message = Localization.GetString("messagePreselectedSettingExists");
                    string messageBoxCaption = Localization.GetString("messageBoxCaptionMessage");
                    DialogResult result = MessageBox.Show(message, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.OK)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the file, binds the grid to the named table, fills the controls and rebuilds the
        /// sorted combo list. The name must be stored in the file.
        /// </summary>
        private void RefreshConfigurationComboBox(string selectedConfiguration)
        {
            DataSetSerializationInfo dataSSI = (DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            if (dataSSI != null)
            {
                this.dgData.DataSource = dataSSI.Ds.Tables[selectedConfiguration].DefaultView;
                this.dataTView = dataSSI.Ds.Tables[selectedConfiguration].DefaultView;
                FillFieldsByConfiguration(selectedConfiguration, dataSSI);
                IList<string> collection = new List<string>();
                foreach (DataTable t in dataSSI.Ds.Tables)
                {
                    collection.Add(t.TableName);
                }
                collection = collection.OrderBy(x => x).ToList();
                this.dimensionPresetComboBox.DataSource = collection;
                this.dimensionPresetComboBox.SelectedText = selectedConfiguration;
                this.dimensionPresetComboBox.SelectedItem = selectedConfiguration;
            }
            // The preset buttons are enabled even if the file could not be read.
            this.buttonRename.Enabled = true;
            this.buttonDelete.Enabled = true;
            this.buttonDefault.Enabled = true;

        }

        /// <summary>
        /// Like the other validators, this rejects negative or unparsable widths. Here the
        /// localized message is used on both paths.
        /// </summary>
        private void tbWallSelectingWidth_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                double num = double.Parse(tbWallSelectingWidth.Text);
                if (num < 0)
                {
                    this.tbWallSelectingWidth.BackColor = Color.Red;
                    e.Cancel = true;
                    MessageBox.Show(Localization.GetString("messageEnterPositiveNumber"));
                }
                else
                {
                    this.tbWallSelectingWidth.BackColor = Color.White;
                }
            }
            catch (FormatException)
            {
                this.tbWallSelectingWidth.BackColor = Color.Red;
                e.Cancel = true;
                MessageBox.Show(Localization.GetString("messageEnterPositiveNumber"));
            }
        }

        private void WallDimensioningConfiguration_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            
        }

        /// <summary>
        /// Wired to HelpRequested, so pressing F1 opens the help page. The component parameter
        /// "EHelpUrl" wins when it is set, and a fixed page is used otherwise.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            if (CurrentComponent.Component.Parameters.GetValue("EHelpUrl") != null)
            {
                HttpLinkLauncher.OpenLink(CurrentComponent.Component.Parameters.GetValue("EHelpUrl"));
            }
            else
            {
                HttpLinkLauncher.OpenLink("http://www.help-portal.example/Quick-Dimensions-E-Help-001/");
            }
        }

        /// <summary>
        /// Rejects negative or unparsable offsets, turning the box red and keeping focus there.
        /// </summary>
        private void textBoxDimensionOffsetFromWall_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                double num = double.Parse(textBoxDimensionOffsetFromWall.Text);
                if (num < 0)
                {
                    this.textBoxDimensionOffsetFromWall.BackColor = Color.Red;
                    e.Cancel = true;
                    MessageBox.Show(Localization.GetString("messageEnterPositiveNumber"));
                }
                else
                {
                    this.textBoxDimensionOffsetFromWall.BackColor = Color.White;
                }
            }
            catch (FormatException)
            {
                this.textBoxDimensionOffsetFromWall.BackColor = Color.Red;
                e.Cancel = true;
                MessageBox.Show(Localization.GetString("messageEnterPositiveNumber"));
            }
        }

        /// <summary>
        /// With a user-selected point, the offset box is disabled. Its text is still saved with the
        /// preset.
        /// </summary>
        private void checkBoxUserSelectedPoint_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxUserSelectedPoint.Checked)
            {
                this.textBoxDimensionOffsetFromWall.Enabled = false;
            }
            else
            {
                this.textBoxDimensionOffsetFromWall.Enabled = true;
            }
        }

        /// <summary>
        /// Disposes the designer components container only when disposing is true, then lets the
        /// base form release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the form's user interface components and layout.
        /// Required method for Designer support - do not modify the contents of this method.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.dgData = new System.Windows.Forms.DataGridView();
            this.TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonInsertDimension = new System.Windows.Forms.Button();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.checkBoxJoinElementsInSameChain = new System.Windows.Forms.CheckBox();
            this.groupBoxConfiguration = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            this.tbWallSelectingWidth = new System.Windows.Forms.TextBox();
            this.checkBoxUserSelectedPoint = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonSaveAs = new System.Windows.Forms.Button();
            this.buttonRename = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.dimensionPresetComboBox = new System.Windows.Forms.ComboBox();
            this.tbWallSelectingOffset = new System.Windows.Forms.TextBox();
            this.tbMeasuringHeight = new System.Windows.Forms.TextBox();
            this.labelWallSelectingWidth = new System.Windows.Forms.Label();
            this.labelWallSelectingDepth = new System.Windows.Forms.Label();
            this.labelMeasuringHeight = new System.Windows.Forms.Label();
            this.textBoxDimensionOffsetFromWall = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxFilterBy = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxFilterByFunction = new System.Windows.Forms.CheckBox();
            this.checkBoxFilterByType = new System.Windows.Forms.CheckBox();
            this.checkBoxFilterByOrentation = new System.Windows.Forms.CheckBox();
            this.groupBoxMeasureOpenings = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxMeasureSides = new System.Windows.Forms.CheckBox();
            this.checkBoxMeasureCenter = new System.Windows.Forms.CheckBox();
            this.labelDimensionOffsetFromWall = new System.Windows.Forms.Label();
            this.checkBoxFilterSelectingWallsByType = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgData)).BeginInit();
            this.TableLayoutPanel1.SuspendLayout();
            this.groupBoxConfiguration.SuspendLayout();
            this.tableLayoutPanel9.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBoxFilterBy.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.groupBoxMeasureOpenings.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgData
            // 
            this.dgData.AllowUserToAddRows = false;
            this.dgData.AllowUserToDeleteRows = false;
            this.dgData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
            this.dgData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgData.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgData.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgData.Location = new System.Drawing.Point(40, 587);
            this.dgData.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.dgData.Name = "dgData";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgData.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgData.RowHeadersWidth = 51;
            this.dgData.Size = new System.Drawing.Size(2001, 419);
            this.dgData.TabIndex = 4;
            this.dgData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgData_CellValueChanged);
            this.dgData.ColumnAdded += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgData_ColumnAdded);
            this.dgData.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgData_CurrentCellDirtyStateChanged);
            // 
            // TableLayoutPanel1
            // 
            this.TableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.TableLayoutPanel1.AutoSize = true;
            this.TableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TableLayoutPanel1.ColumnCount = 5;
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel1.Controls.Add(this.buttonClose, 0, 0);
            this.TableLayoutPanel1.Controls.Add(this.buttonInsertDimension, 1, 0);
            this.TableLayoutPanel1.Controls.Add(this.buttonDefault, 2, 0);
            this.TableLayoutPanel1.Controls.Add(this.checkBoxJoinElementsInSameChain, 3, 0);
            this.TableLayoutPanel1.Location = new System.Drawing.Point(267, 1015);
            this.TableLayoutPanel1.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            this.TableLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TableLayoutPanel1.RowCount = 1;
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanel1.Size = new System.Drawing.Size(1774, 129);
            this.TableLayoutPanel1.TabIndex = 5;
            // 
            // buttonClose
            // 
            this.buttonClose.AutoSize = true;
            this.buttonClose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(1574, 9);
            this.buttonClose.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.buttonClose.MinimumSize = new System.Drawing.Size(190, 65);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(190, 65);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonInsertDimension
            // 
            this.buttonInsertDimension.AutoSize = true;
            this.buttonInsertDimension.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonInsertDimension.Location = new System.Drawing.Point(1283, 9);
            this.buttonInsertDimension.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.buttonInsertDimension.MinimumSize = new System.Drawing.Size(190, 65);
            this.buttonInsertDimension.Name = "buttonInsertDimension";
            this.buttonInsertDimension.Size = new System.Drawing.Size(271, 65);
            this.buttonInsertDimension.TabIndex = 1;
            this.buttonInsertDimension.Text = "Insert Dimension";
            this.buttonInsertDimension.UseVisualStyleBackColor = true;
            this.buttonInsertDimension.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonDefault
            // 
            this.buttonDefault.AutoSize = true;
            this.buttonDefault.Location = new System.Drawing.Point(712, 9);
            this.buttonDefault.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(551, 111);
            this.buttonDefault.TabIndex = 4;
            this.buttonDefault.Text = "Set as Default";
            this.buttonDefault.UseVisualStyleBackColor = true;
            this.buttonDefault.Visible = false;
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // checkBoxJoinElementsInSameChain
            // 
            this.checkBoxJoinElementsInSameChain.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.checkBoxJoinElementsInSameChain.AutoSize = true;
            this.checkBoxJoinElementsInSameChain.Location = new System.Drawing.Point(10, 78);
            this.checkBoxJoinElementsInSameChain.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.checkBoxJoinElementsInSameChain.Name = "checkBoxJoinElementsInSameChain";
            this.checkBoxJoinElementsInSameChain.Size = new System.Drawing.Size(682, 42);
            this.checkBoxJoinElementsInSameChain.TabIndex = 9;
            this.checkBoxJoinElementsInSameChain.Text = "Join Dimensioned Elements in Same Chains";
            this.checkBoxJoinElementsInSameChain.UseVisualStyleBackColor = true;
            // 
            // groupBoxConfiguration
            // 
            this.groupBoxConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxConfiguration.AutoSize = true;
            this.groupBoxConfiguration.Controls.Add(this.tableLayoutPanel9);
            this.groupBoxConfiguration.Location = new System.Drawing.Point(38, 35);
            this.groupBoxConfiguration.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.groupBoxConfiguration.MinimumSize = new System.Drawing.Size(2022, 518);
            this.groupBoxConfiguration.Name = "groupBoxConfiguration";
            this.groupBoxConfiguration.Padding = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.groupBoxConfiguration.Size = new System.Drawing.Size(2059, 534);
            this.groupBoxConfiguration.TabIndex = 8;
            this.groupBoxConfiguration.TabStop = false;
            this.groupBoxConfiguration.Text = "Configuration";
            // 
            // tableLayoutPanel9
            // 
            this.tableLayoutPanel9.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel9.ColumnCount = 3;
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel9.Controls.Add(this.tbWallSelectingWidth, 1, 3);
            this.tableLayoutPanel9.Controls.Add(this.checkBoxUserSelectedPoint, 0, 5);
            this.tableLayoutPanel9.Controls.Add(this.tableLayoutPanel3, 2, 0);
            this.tableLayoutPanel9.Controls.Add(this.dimensionPresetComboBox, 0, 0);
            this.tableLayoutPanel9.Controls.Add(this.tbWallSelectingOffset, 1, 2);
            this.tableLayoutPanel9.Controls.Add(this.tbMeasuringHeight, 1, 1);
            this.tableLayoutPanel9.Controls.Add(this.labelWallSelectingWidth, 0, 3);
            this.tableLayoutPanel9.Controls.Add(this.labelWallSelectingDepth, 0, 2);
            this.tableLayoutPanel9.Controls.Add(this.labelMeasuringHeight, 0, 1);
            this.tableLayoutPanel9.Controls.Add(this.textBoxDimensionOffsetFromWall, 1, 4);
            this.tableLayoutPanel9.Controls.Add(this.tableLayoutPanel2, 2, 1);
            this.tableLayoutPanel9.Controls.Add(this.labelDimensionOffsetFromWall, 0, 4);
            this.tableLayoutPanel9.Location = new System.Drawing.Point(19, 37);
            this.tableLayoutPanel9.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            this.tableLayoutPanel9.RowCount = 6;
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel9.Size = new System.Drawing.Size(2020, 433);
            this.tableLayoutPanel9.TabIndex = 13;
            // 
            // tbWallSelectingWidth
            // 
            this.tbWallSelectingWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbWallSelectingWidth.Location = new System.Drawing.Point(616, 222);
            this.tbWallSelectingWidth.Margin = new System.Windows.Forms.Padding(10, 9, 10, 2);
            this.tbWallSelectingWidth.Name = "tbWallSelectingWidth";
            this.tbWallSelectingWidth.Size = new System.Drawing.Size(384, 44);
            this.tbWallSelectingWidth.TabIndex = 8;
            this.tbWallSelectingWidth.Validating += new System.ComponentModel.CancelEventHandler(this.tbWallSelectingWidth_Validating);
            // 
            // checkBoxUserSelectedPoint
            // 
            this.checkBoxUserSelectedPoint.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxUserSelectedPoint.AutoSize = true;
            this.checkBoxUserSelectedPoint.Location = new System.Drawing.Point(10, 375);
            this.checkBoxUserSelectedPoint.Margin = new System.Windows.Forms.Padding(10, 9, 10, 0);
            this.checkBoxUserSelectedPoint.Name = "checkBoxUserSelectedPoint";
            this.checkBoxUserSelectedPoint.Size = new System.Drawing.Size(328, 42);
            this.checkBoxUserSelectedPoint.TabIndex = 13;
            this.checkBoxUserSelectedPoint.Text = "User Selected Point";
            this.checkBoxUserSelectedPoint.UseVisualStyleBackColor = true;
            this.checkBoxUserSelectedPoint.CheckedChanged += new System.EventHandler(this.checkBoxUserSelectedPoint_CheckedChanged);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 6;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.buttonDelete, 5, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonSaveAs, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonRename, 4, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonSave, 3, 0);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(1020, 9);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(888, 83);
            this.tableLayoutPanel3.TabIndex = 7;
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonDelete.AutoSize = true;
            this.buttonDelete.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonDelete.Location = new System.Drawing.Point(676, 9);
            this.buttonDelete.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.buttonDelete.MinimumSize = new System.Drawing.Size(202, 65);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(202, 65);
            this.buttonDelete.TabIndex = 1;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonSaveAs.AutoSize = true;
            this.buttonSaveAs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonSaveAs.Location = new System.Drawing.Point(10, 9);
            this.buttonSaveAs.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.buttonSaveAs.MinimumSize = new System.Drawing.Size(202, 65);
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.Size = new System.Drawing.Size(202, 65);
            this.buttonSaveAs.TabIndex = 2;
            this.buttonSaveAs.Text = "Save As";
            this.buttonSaveAs.UseVisualStyleBackColor = true;
            this.buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
            // 
            // buttonRename
            // 
            this.buttonRename.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonRename.AutoSize = true;
            this.buttonRename.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonRename.Location = new System.Drawing.Point(454, 9);
            this.buttonRename.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.buttonRename.MinimumSize = new System.Drawing.Size(202, 65);
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.Size = new System.Drawing.Size(202, 65);
            this.buttonRename.TabIndex = 3;
            this.buttonRename.Text = "Rename";
            this.buttonRename.UseVisualStyleBackColor = true;
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonSave.AutoSize = true;
            this.buttonSave.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonSave.Location = new System.Drawing.Point(232, 9);
            this.buttonSave.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.buttonSave.MinimumSize = new System.Drawing.Size(202, 65);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(202, 65);
            this.buttonSave.TabIndex = 3;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // dimensionPresetComboBox
            // 
            this.dimensionPresetComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel9.SetColumnSpan(this.dimensionPresetComboBox, 2);
            this.dimensionPresetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dimensionPresetComboBox.FormattingEnabled = true;
            this.dimensionPresetComboBox.Location = new System.Drawing.Point(10, 28);
            this.dimensionPresetComboBox.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.dimensionPresetComboBox.Name = "dimensionPresetComboBox";
            this.dimensionPresetComboBox.Size = new System.Drawing.Size(990, 45);
            this.dimensionPresetComboBox.TabIndex = 6;
            this.dimensionPresetComboBox.SelectedIndexChanged += new System.EventHandler(this.dimensionPresetComboBox_SelectedIndexChanged);
            // 
            // tbWallSelectingOffset
            // 
            this.tbWallSelectingOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbWallSelectingOffset.Location = new System.Drawing.Point(616, 166);
            this.tbWallSelectingOffset.Margin = new System.Windows.Forms.Padding(10, 9, 10, 2);
            this.tbWallSelectingOffset.Name = "tbWallSelectingOffset";
            this.tbWallSelectingOffset.Size = new System.Drawing.Size(384, 44);
            this.tbWallSelectingOffset.TabIndex = 8;
            this.tbWallSelectingOffset.Validating += new System.ComponentModel.CancelEventHandler(this.tbWallSelectingOffset_Validating);
            // 
            // tbMeasuringHeight
            // 
            this.tbMeasuringHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbMeasuringHeight.Location = new System.Drawing.Point(616, 110);
            this.tbMeasuringHeight.Margin = new System.Windows.Forms.Padding(10, 9, 10, 2);
            this.tbMeasuringHeight.Name = "tbMeasuringHeight";
            this.tbMeasuringHeight.Size = new System.Drawing.Size(384, 44);
            this.tbMeasuringHeight.TabIndex = 8;
            this.tbMeasuringHeight.Validating += new System.ComponentModel.CancelEventHandler(this.tbMeasuringHeight_Validating);
            // 
            // labelWallSelectingWidth
            // 
            this.labelWallSelectingWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelWallSelectingWidth.AutoSize = true;
            this.labelWallSelectingWidth.Location = new System.Drawing.Point(10, 222);
            this.labelWallSelectingWidth.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.labelWallSelectingWidth.Name = "labelWallSelectingWidth";
            this.labelWallSelectingWidth.Size = new System.Drawing.Size(520, 38);
            this.labelWallSelectingWidth.TabIndex = 9;
            this.labelWallSelectingWidth.Text = "Perpendicular Wall Selecting Area:";
            this.labelWallSelectingWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelWallSelectingDepth
            // 
            this.labelWallSelectingDepth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelWallSelectingDepth.AutoSize = true;
            this.labelWallSelectingDepth.Location = new System.Drawing.Point(10, 166);
            this.labelWallSelectingDepth.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.labelWallSelectingDepth.Name = "labelWallSelectingDepth";
            this.labelWallSelectingDepth.Size = new System.Drawing.Size(427, 38);
            this.labelWallSelectingDepth.TabIndex = 9;
            this.labelWallSelectingDepth.Text = "Parallel Wall Selecting Area:";
            this.labelWallSelectingDepth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMeasuringHeight
            // 
            this.labelMeasuringHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelMeasuringHeight.AutoSize = true;
            this.labelMeasuringHeight.Location = new System.Drawing.Point(10, 110);
            this.labelMeasuringHeight.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.labelMeasuringHeight.Name = "labelMeasuringHeight";
            this.labelMeasuringHeight.Size = new System.Drawing.Size(281, 38);
            this.labelMeasuringHeight.TabIndex = 9;
            this.labelMeasuringHeight.Text = "Measuring Height:";
            this.labelMeasuringHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxDimensionOffsetFromWall
            // 
            this.textBoxDimensionOffsetFromWall.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxDimensionOffsetFromWall.Location = new System.Drawing.Point(616, 287);
            this.textBoxDimensionOffsetFromWall.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.textBoxDimensionOffsetFromWall.Name = "textBoxDimensionOffsetFromWall";
            this.textBoxDimensionOffsetFromWall.Size = new System.Drawing.Size(325, 44);
            this.textBoxDimensionOffsetFromWall.TabIndex = 14;
            this.textBoxDimensionOffsetFromWall.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxDimensionOffsetFromWall_Validating);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.groupBoxFilterBy, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.groupBoxMeasureOpenings, 1, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(1020, 110);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(10, 9, 10, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel9.SetRowSpan(this.tableLayoutPanel2, 4);
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 261F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(888, 240);
            this.tableLayoutPanel2.TabIndex = 15;
            // 
            // groupBoxFilterBy
            // 
            this.groupBoxFilterBy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.groupBoxFilterBy.Controls.Add(this.tableLayoutPanel5);
            this.groupBoxFilterBy.Location = new System.Drawing.Point(10, 8);
            this.groupBoxFilterBy.Margin = new System.Windows.Forms.Padding(10, 0, 10, 14);
            this.groupBoxFilterBy.Name = "groupBoxFilterBy";
            this.groupBoxFilterBy.Padding = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.groupBoxFilterBy.Size = new System.Drawing.Size(428, 231);
            this.groupBoxFilterBy.TabIndex = 13;
            this.groupBoxFilterBy.TabStop = false;
            this.groupBoxFilterBy.Text = "Filter by";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.AutoSize = true;
            this.tableLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel5.Controls.Add(this.checkBoxFilterByFunction, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.checkBoxFilterByType, 0, 2);
            this.tableLayoutPanel5.Controls.Add(this.checkBoxFilterByOrentation, 0, 0);
            this.tableLayoutPanel5.Location = new System.Drawing.Point(19, 53);
            this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 3;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 58F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 58F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(198, 158);
            this.tableLayoutPanel5.TabIndex = 11;
            // 
            // checkBoxFilterByFunction
            // 
            this.checkBoxFilterByFunction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxFilterByFunction.AutoSize = true;
            this.checkBoxFilterByFunction.Location = new System.Drawing.Point(0, 58);
            this.checkBoxFilterByFunction.Margin = new System.Windows.Forms.Padding(0);
            this.checkBoxFilterByFunction.Name = "checkBoxFilterByFunction";
            this.checkBoxFilterByFunction.Size = new System.Drawing.Size(164, 42);
            this.checkBoxFilterByFunction.TabIndex = 11;
            this.checkBoxFilterByFunction.Text = "Function";
            this.checkBoxFilterByFunction.UseVisualStyleBackColor = true;
            // 
            // checkBoxFilterByType
            // 
            this.checkBoxFilterByType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxFilterByType.AutoSize = true;
            this.checkBoxFilterByType.Location = new System.Drawing.Point(0, 108);
            this.checkBoxFilterByType.Margin = new System.Windows.Forms.Padding(0);
            this.checkBoxFilterByType.Name = "checkBoxFilterByType";
            this.checkBoxFilterByType.Size = new System.Drawing.Size(112, 42);
            this.checkBoxFilterByType.TabIndex = 12;
            this.checkBoxFilterByType.Text = "Type";
            this.checkBoxFilterByType.UseVisualStyleBackColor = true;
            // 
            // checkBoxFilterByOrentation
            // 
            this.checkBoxFilterByOrentation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxFilterByOrentation.AutoSize = true;
            this.checkBoxFilterByOrentation.Location = new System.Drawing.Point(0, 0);
            this.checkBoxFilterByOrentation.Margin = new System.Windows.Forms.Padding(0);
            this.checkBoxFilterByOrentation.Name = "checkBoxFilterByOrentation";
            this.checkBoxFilterByOrentation.Size = new System.Drawing.Size(198, 42);
            this.checkBoxFilterByOrentation.TabIndex = 10;
            this.checkBoxFilterByOrentation.Text = "Orientation";
            this.checkBoxFilterByOrentation.UseVisualStyleBackColor = true;
            // 
            // groupBoxMeasureOpenings
            // 
            this.groupBoxMeasureOpenings.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.groupBoxMeasureOpenings.Controls.Add(this.tableLayoutPanel7);
            this.groupBoxMeasureOpenings.Location = new System.Drawing.Point(458, 8);
            this.groupBoxMeasureOpenings.Margin = new System.Windows.Forms.Padding(10, 0, 10, 14);
            this.groupBoxMeasureOpenings.Name = "groupBoxMeasureOpenings";
            this.groupBoxMeasureOpenings.Padding = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.groupBoxMeasureOpenings.Size = new System.Drawing.Size(428, 231);
            this.groupBoxMeasureOpenings.TabIndex = 12;
            this.groupBoxMeasureOpenings.TabStop = false;
            this.groupBoxMeasureOpenings.Text = "Measure Openings";
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.AutoSize = true;
            this.tableLayoutPanel7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel7.ColumnCount = 1;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel7.Controls.Add(this.checkBoxMeasureSides, 0, 1);
            this.tableLayoutPanel7.Controls.Add(this.checkBoxMeasureCenter, 0, 0);
            this.tableLayoutPanel7.Location = new System.Drawing.Point(19, 53);
            this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 3;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 58F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 58F));
            this.tableLayoutPanel7.Size = new System.Drawing.Size(137, 158);
            this.tableLayoutPanel7.TabIndex = 11;
            // 
            // checkBoxMeasureSides
            // 
            this.checkBoxMeasureSides.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxMeasureSides.AutoSize = true;
            this.checkBoxMeasureSides.Location = new System.Drawing.Point(0, 58);
            this.checkBoxMeasureSides.Margin = new System.Windows.Forms.Padding(0);
            this.checkBoxMeasureSides.Name = "checkBoxMeasureSides";
            this.checkBoxMeasureSides.Size = new System.Drawing.Size(121, 42);
            this.checkBoxMeasureSides.TabIndex = 11;
            this.checkBoxMeasureSides.Text = "Sides";
            this.checkBoxMeasureSides.UseVisualStyleBackColor = true;
            // 
            // checkBoxMeasureCenter
            // 
            this.checkBoxMeasureCenter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxMeasureCenter.AutoSize = true;
            this.checkBoxMeasureCenter.Location = new System.Drawing.Point(0, 0);
            this.checkBoxMeasureCenter.Margin = new System.Windows.Forms.Padding(0);
            this.checkBoxMeasureCenter.Name = "checkBoxMeasureCenter";
            this.checkBoxMeasureCenter.Size = new System.Drawing.Size(137, 42);
            this.checkBoxMeasureCenter.TabIndex = 10;
            this.checkBoxMeasureCenter.Text = "Center";
            this.checkBoxMeasureCenter.UseVisualStyleBackColor = true;
            // 
            // labelDimensionOffsetFromWall
            // 
            this.labelDimensionOffsetFromWall.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelDimensionOffsetFromWall.AutoSize = true;
            this.labelDimensionOffsetFromWall.Location = new System.Drawing.Point(10, 290);
            this.labelDimensionOffsetFromWall.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.labelDimensionOffsetFromWall.Name = "labelDimensionOffsetFromWall";
            this.labelDimensionOffsetFromWall.Size = new System.Drawing.Size(356, 38);
            this.labelDimensionOffsetFromWall.TabIndex = 13;
            this.labelDimensionOffsetFromWall.Text = "Offset from Wall Finish:";
            // 
            // checkBoxFilterSelectingWallsByType
            // 
            this.checkBoxFilterSelectingWallsByType.Location = new System.Drawing.Point(0, 0);
            this.checkBoxFilterSelectingWallsByType.Name = "checkBoxFilterSelectingWallsByType";
            this.checkBoxFilterSelectingWallsByType.Size = new System.Drawing.Size(104, 24);
            this.checkBoxFilterSelectingWallsByType.TabIndex = 0;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.Controls.Add(this.textBox1, 1, 0);
            this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(200, 100);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(3, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(129, 44);
            this.textBox1.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 19);
            this.label1.TabIndex = 9;
            this.label1.Text = "Measuring Height:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.AutoSize = true;
            this.tableLayoutPanel6.ColumnCount = 2;
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel6.Controls.Add(this.textBox2, 1, 0);
            this.tableLayoutPanel6.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 1;
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel6.Size = new System.Drawing.Size(200, 100);
            this.tableLayoutPanel6.TabIndex = 0;
            // 
            // textBox2
            // 
            this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox2.Location = new System.Drawing.Point(84, 3);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(113, 44);
            this.textBox2.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label2.Location = new System.Drawing.Point(0, 3);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 19);
            this.label2.TabIndex = 9;
            this.label2.Text = "Wall Selecting Depth:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // WallDimensioningConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(19F, 37F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(2077, 1152);
            this.Controls.Add(this.groupBoxConfiguration);
            this.Controls.Add(this.TableLayoutPanel1);
            this.Controls.Add(this.dgData);
            this.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.MinimumSize = new System.Drawing.Size(1735, 47);
            this.Name = "WallDimensioningConfigurationForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Wall Dimensioning Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WallDimensioningConfiguration_FormClosing);
            this.Load += new System.EventHandler(this.WallDimensioningConfiguration_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OpenHelp);
            ((System.ComponentModel.ISupportInitialize)(this.dgData)).EndInit();
            this.TableLayoutPanel1.ResumeLayout(false);
            this.TableLayoutPanel1.PerformLayout();
            this.groupBoxConfiguration.ResumeLayout(false);
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tableLayoutPanel9.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.groupBoxFilterBy.ResumeLayout(false);
            this.groupBoxFilterBy.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.groupBoxMeasureOpenings.ResumeLayout(false);
            this.groupBoxMeasureOpenings.PerformLayout();
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
