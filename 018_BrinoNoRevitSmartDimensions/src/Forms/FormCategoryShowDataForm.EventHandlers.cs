/*
 * Handles the events of a WinForms dialog where the user edits per-category dimensioning settings
 * in a grid and keeps them as named presets. Each preset is a DataTable inside the DataSet held by
 * DataSetSerializationInfo. Its Kilnoti flag is written into the table's DisplayExpression as
 * "True" or "False", and its one-dimension-line flag and FilteringCategories sit in the lists
 * oneDimensionLine and filteringCategories at the table's position in the collection. Loading
 * binds the default preset's DefaultView to dgData and fills the preset combo box with sorted
 * table names. Choosing a preset, ticking a category box or sorting re-applies the CategoryID row
 * filter and then recomputes every visible row's values, read-only flags and styles, while a
 * single cell edit runs the same rules for one row. Saving, setting the default, closing and OK
 * each copy the bound table under a preset name, replace any table of that name and, on that path,
 * append matching list entries.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Data;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Linq;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
    {
        private void dgData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {

        }

        /// <summary>
        /// Persists the grid under the preset selected in the combo box before the form goes away,
        /// then records the window's position and size in the form's fields. Close is called from
        /// btOK_Click and btCancel_Click, so both buttons end here too, and even a cancelled dialog
        /// stores the grid through SetDefaultConifguration.
        /// </summary>
        private void FormCategoryShowData_FormClosing(object sender, FormClosingEventArgs e)
        {
            SetDefaultConifguration();
            locationX = this.Location.X;
            locationY = this.Location.Y;
            formHeight = this.Height;
            formWidth = this.Width;

        }

        /// <summary>
        /// Commits the pending edit as soon as a cell becomes dirty, so a checkbox click raises
        /// dgData_CellValueChanged at once instead of waiting until the user leaves the cell.
        /// </summary>
        private void dgData_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            dgData.EndEdit();
        }

        /// <summary>
        /// Shows the preset picked in the combo box. It binds the preset's DefaultView, restores
        /// the Kilnoti checkbox from the table's DisplayExpression and the other four checkboxes
        /// from the lists at the table's index, then reapplies filtering and cell rules. With no
        /// persisted store or no tables, the grid keeps its current source and only the last two
        /// steps run.
        /// </summary>
        private void dimensionPresetComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.ComboBox cd = (System.Windows.Forms.ComboBox)sender;
            DataTable dtCurrent = new DataTable();
            DataSetSerializationInfo dssi = DataSetSerializationInfo.GetPersited();
            if (dssi != null)
            {
                if (dssi.Ds.Tables.Count > 0)
                {
                    // An empty selection leaves the grid and the checkboxes unchanged.
                    if ((string)cd.SelectedItem != "")
                    {
                        dgData.DataSource = dssi.Ds.Tables[(string)cd.SelectedItem].DefaultView;
                        string s = dssi.Ds.Tables[(string)cd.SelectedItem].DisplayExpression;
                        // DisplayExpression holds the Kilnoti flag as written by bool.ToString in
                        // the save paths, for example "True". bool.Parse accepts that text in any
                        // letter case and throws a FormatException for anything else, which this
                        // method does not catch.
                        bool b = bool.Parse(s);
                        checkBoxKilnoti.Checked = b;
                        // The table's position in dssi.Ds.Tables is the key into the parallel
                        // lists oneDimensionLine and filteringCategories. For a preset stored
                        // third, entry 2 of each list is read.
                        int index = dssi.Ds.Tables.IndexOf(dssi.Ds.Tables[(string)cd.SelectedItem]);
                        // If a list has no entry at that index, the exception is swallowed.
                        // Checkboxes assigned before the failure keep their new values and the
                        // rest keep their previous ones.
                        try
                        {
                            checkBoxOneDimensionLine.Checked = dssi.oneDimensionLine[index];
                            checkBoxArchitectural.Checked = dssi.filteringCategories[index].architectural;
                            checkBoxMechanical.Checked = dssi.filteringCategories[index].mechanical;
                            checkBoxStructural.Checked = dssi.filteringCategories[index].structural;

                        }
                        catch (Exception) { }
                            
                    }
                }
            }
            
            
            // Runs after the rebinding so the row filter applies to the new DataView and the cell
            // states are computed for the rows it now shows.
            ProccesCategoryHiding();
            ProcessDimensioningSettingTable();
        }

        /// <summary>
        /// Keeps one row's option cells consistent after a value changes in column 2, 4 or 5; other
        /// columns only get the final selection-mode toggle. Column 0 holds the id passed to
        /// IsCategoryOnlyCenterLine and IsCategoryNoCenterLine, column 2 the row's enabled flag,
        /// and columns 3 to 5 the options. Editable cells get a white, centered style, and locked
        /// ones take the form's BackColor so they blend into the background. Values assigned to
        /// cells here are themselves cell value changes, so setting column 4 or 5 can re-enter this
        /// handler for that column before the current call finishes.
        /// </summary>
        private void dgData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            
            DataGridViewCellStyle enabledCell = new DataGridViewCellStyle();
            enabledCell.BackColor = System.Drawing.Color.White;
            enabledCell.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DataGridViewCellStyle disabledCell = new DataGridViewCellStyle();
            disabledCell.BackColor = System.Drawing.Color.LightGray;
            disabledCell.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DataGridViewCellStyle transparentCell = new DataGridViewCellStyle();
            transparentCell.BackColor = BackColor;
            transparentCell.Alignment = DataGridViewContentAlignment.MiddleCenter;

            bool rowEnabled = false;
            int rowDelimeterId = 0;
            bool categoryOnlyCenterLine = false;
            bool categoryNoCenterLine = false;

            // A null or DBNull cell makes a cast throw and the exception is swallowed. Whatever
            // was read before the failing cast is kept, and the rest stays at false and 0.
            try
            {
                rowEnabled = (bool)dgData[2, e.RowIndex].Value;
                rowDelimeterId = (int)dgData[0, e.RowIndex].Value;
            }
            catch (Exception) { }
            // The two checks are independent. In the column 2 and column 5 branches the
            // only-center-line case is tested first, so it wins if both were true.
            if (IsCategoryOnlyCenterLine(rowDelimeterId))
            {
                categoryOnlyCenterLine = true;
            }
            if (IsCategoryNoCenterLine(rowDelimeterId))
            {
                categoryNoCenterLine = true;
            }

            // Turning a row on picks the default option for its category kind, and turning it off
            // clears and locks all three options. Example: enabling an ordinary row yields column
            // 3 false, 4 true and 5 false, all editable.
            if (e.ColumnIndex == 2)
            {
                if (rowEnabled)
                {
                    // Rows whose category allows only column 5 get it forced on, with columns 3
                    // and 4 cleared and locked.
                    if (categoryOnlyCenterLine)
                    {
                        dgData[3, e.RowIndex].Value = false;
                        dgData[4, e.RowIndex].Value = false;
                        dgData[5, e.RowIndex].Value = true;
                        dgData[3, e.RowIndex].ReadOnly = true;
                        dgData[4, e.RowIndex].ReadOnly = true;
                        dgData[3, e.RowIndex].Style = transparentCell;
                        dgData[4, e.RowIndex].Style = transparentCell;
                        dgData[5, e.RowIndex].ReadOnly = false;
                        dgData[5, e.RowIndex].Style = enabledCell;


                    }
                    else if (categoryNoCenterLine)
                    {
                        // Rows whose category excludes column 5 default to column 4 and have
                        // column 5 locked.
                        dgData[3, e.RowIndex].Value = false;
                        dgData[4, e.RowIndex].Value = true;
                        dgData[5, e.RowIndex].Value = false;
                        dgData[3, e.RowIndex].ReadOnly = false;
                        dgData[4, e.RowIndex].ReadOnly = false;
                        dgData[5, e.RowIndex].ReadOnly = true;
                        dgData[3, e.RowIndex].Style = enabledCell;
                        dgData[4, e.RowIndex].Style = enabledCell;
                        dgData[5, e.RowIndex].Style = transparentCell;
                    }
                    else
                    {
                        // Ordinary rows default to column 4, with all three options left editable.
                        dgData[3, e.RowIndex].Value = false;
                        dgData[4, e.RowIndex].Value = true;
                        dgData[5, e.RowIndex].Value = false;
                        dgData[3, e.RowIndex].ReadOnly = false;
                        dgData[4, e.RowIndex].ReadOnly = false;
                        dgData[5, e.RowIndex].ReadOnly = false;
                        dgData[3, e.RowIndex].Style = enabledCell;
                        dgData[4, e.RowIndex].Style = enabledCell;
                        dgData[5, e.RowIndex].Style = enabledCell;
                    }
                }
                else
                {
                    // A disabled row keeps no options: all three are cleared and made read-only.
                    dgData[3, e.RowIndex].Value = false;
                    dgData[4, e.RowIndex].Value = false;
                    dgData[5, e.RowIndex].Value = false;
                    dgData[3, e.RowIndex].ReadOnly = true;
                    dgData[4, e.RowIndex].ReadOnly = true;
                    dgData[5, e.RowIndex].ReadOnly = true;
                    dgData[3, e.RowIndex].Style = transparentCell;
                    dgData[4, e.RowIndex].Style = transparentCell;
                    dgData[5, e.RowIndex].Style = transparentCell;

                }
            }

            // Ticking column 5 clears columns 3 and 4, treating column 5 as exclusive with them.
            // Unticking it must either leave the row some other option or switch the row off.
            if (e.ColumnIndex == 5)
            {
                bool on = false;
                try
                {
                    on = (bool)dgData[5, e.RowIndex].Value;
                }
                catch (Exception) { }
                if (on)
                {
                    // Only-center-line rows cannot use columns 3 or 4, so those stay locked. For
                    // other rows they stay editable so the user can switch back.
                    if (categoryOnlyCenterLine)
                    {
                        dgData[3, e.RowIndex].Value = false;
                        dgData[4, e.RowIndex].Value = false;
                        dgData[3, e.RowIndex].ReadOnly = true;
                        dgData[4, e.RowIndex].ReadOnly = true;
                        dgData[3, e.RowIndex].Style = transparentCell;
                        dgData[4, e.RowIndex].Style = transparentCell;
                        dgData[5, e.RowIndex].Style = transparentCell;
                        dgData[5, e.RowIndex].ReadOnly = false;
                        dgData[5, e.RowIndex].Style = enabledCell;
                    }
                    else
                    {
                        dgData[3, e.RowIndex].Value = false;
                        dgData[4, e.RowIndex].Value = false;
                        dgData[3, e.RowIndex].ReadOnly = false;
                        dgData[4, e.RowIndex].ReadOnly = false;
                        dgData[3, e.RowIndex].Style = enabledCell;
                        dgData[4, e.RowIndex].Style = enabledCell;
                        dgData[5, e.RowIndex].ReadOnly = false;
                        dgData[5, e.RowIndex].Style = enabledCell;
                    }

                }
                else
                {
                    // For an only-center-line row, column 5 is its sole option, so unticking it
                    // disables the whole row through column 2.
                    if (categoryOnlyCenterLine)
                    {
                        if (rowEnabled)
                        {
                            dgData[2, e.RowIndex].Value = false;
                            dgData[3, e.RowIndex].Value = false;
                            dgData[4, e.RowIndex].Value = false;
                            dgData[3, e.RowIndex].ReadOnly = true;
                            dgData[4, e.RowIndex].ReadOnly = true;
                            dgData[5, e.RowIndex].ReadOnly = true;
                            dgData[3, e.RowIndex].Style = transparentCell;
                            dgData[4, e.RowIndex].Style = transparentCell;
                            dgData[5, e.RowIndex].Style = transparentCell;
                        }
                    }
                    else
                    {
                        // For other rows, if neither column 3 nor 4 is set, column 4 is switched
                        // on so an enabled row keeps one option. Example: an enabled ordinary row
                        // with 3 false and 4 false, where column 5 was just unticked, ends with 4
                        // true.
                        if (!(bool)dgData[3, e.RowIndex].Value && !(bool)dgData[4, e.RowIndex].Value)
                        {
                            if (rowEnabled)
                            {
                                dgData[4, e.RowIndex].Value = true;
                                dgData[3, e.RowIndex].Style = enabledCell;
                                dgData[4, e.RowIndex].Style = enabledCell;
                                dgData[3, e.RowIndex].ReadOnly = false;
                                dgData[4, e.RowIndex].ReadOnly = false;
                                dgData[5, e.RowIndex].ReadOnly = false;
                                // Rows that exclude column 5 keep it locked and blank-styled.
                                if (!categoryNoCenterLine)
                                {
                                    dgData[5, e.RowIndex].Style = enabledCell;
                                }
                                else
                                {
                                    dgData[5, e.RowIndex].Style = transparentCell;
                                    dgData[5, e.RowIndex].ReadOnly = true;
                                }
                                
                            }
                        }
                        else
                        {
                            
                            // Column 3 or 4 is already set, so only the editable look is restored.
                            if (rowEnabled)
                            {
                                dgData[3, e.RowIndex].Style = enabledCell;
                                dgData[4, e.RowIndex].Style = enabledCell;
                                dgData[5, e.RowIndex].Style = enabledCell;
                                dgData[3, e.RowIndex].ReadOnly = false;
                                dgData[4, e.RowIndex].ReadOnly = false;
                                dgData[5, e.RowIndex].ReadOnly = false;
                            }
                        }
                    }


                }
            }
            // Columns 4 and 5 exclude each other. Ticking 4 clears 5, and unticking 4 on an
            // ordinary row ticks 5, so one of the two stays set.
            if (e.ColumnIndex == 4)
            {
                bool on = false;
                try
                {
                    on = (bool)dgData[4, e.RowIndex].Value;
                }
                catch (Exception) { }
                if (on)
                {
                    // Rows that exclude column 5 keep it cleared and locked.
                    if (categoryNoCenterLine)
                    {
                        dgData[5, e.RowIndex].Value = false;
                        dgData[5, e.RowIndex].ReadOnly = true;
                        dgData[5, e.RowIndex].Style = transparentCell;

                    }
                    else
                    {
                        dgData[5, e.RowIndex].Value = false;
                        dgData[5, e.RowIndex].ReadOnly = false;
                        dgData[5, e.RowIndex].Style = enabledCell;
                    }
                }
                else
                {
                    // Without column 4, a no-center-line row has no allowed option left here, so
                    // the row is disabled and column 3 is cleared and locked. The change to column
                    // 2 can re-enter this handler's disabling branch.
                    if (categoryNoCenterLine)
                    {
                        dgData[4, e.RowIndex].Style = transparentCell;
                        dgData[2, e.RowIndex].Value = false;
                        dgData[3, e.RowIndex].Value = false;
                        dgData[3, e.RowIndex].ReadOnly = true;
                        dgData[3, e.RowIndex].Style = transparentCell;

                    }
                    else
                    {
                        dgData[5, e.RowIndex].Value = true;
                        dgData[5, e.RowIndex].ReadOnly = false;
                        dgData[5, e.RowIndex].Style = enabledCell;

                    }
                }
            }

            // Switching SelectionMode to FullRowSelect and back leaves the mode as it was. While
            // it is FullRowSelect, dgData_SelectionChanged passes its mode check, so if the switch
            // raises a selection change, SetStatistics runs.
            var currMode = dgData.SelectionMode;
            dgData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgData.SelectionMode = currMode;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // The dialog result is set before Close so the caller sees Cancel once ShowDialog
            // returns.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Statistics are recomputed only while whole rows are selected, which is also the mode the
        /// toggles in this file switch to briefly.
        /// </summary>
        private void dgData_SelectionChanged(object sender, EventArgs e)
        {
            if (dgData.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
            {
                SetStatistics();
            }
        }

        private void dgData_CellEndEdit(object sender, DataGridViewCellEventArgs e){}

        /// <summary>
        /// Saves the grid as a preset under a name typed by the user. Cancelling the prompt or
        /// entering an empty name changes nothing. Otherwise a renamed copy of the bound table,
        /// with its changes accepted, is stored and persisted along with the current checkbox
        /// states. The grid is then rebound to the stored copy and the combo box is refilled.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            string returnValue = "";
            Extentions.Common.Controls.FormGetValue frm = new Extentions.Common.Controls.FormGetValue(Ac.Mui.Localization.GetString("globalCaptionSaveConfiguration"), typeof(string));
            frm.labelValue.Text = Ac.Mui.Localization.GetString("globalCaptionEnterConfigName"); 
            frm.ShowDialog();                 
            if (frm.DialogResult == DialogResult.OK)
            {                      
                returnValue = frm.ReturnValue;
            }
            else
            {                    
                return;
            }
            if (returnValue == "")
            {

            }
            else
            {
                DataView dtvCurrent = (DataView)dgData.DataSource;
                // Copying leaves the live table and its DataView untouched. AcceptChanges marks
                // the copy's rows Unchanged before it is stored.
                DataTable dtCurrent = dtvCurrent.Table.Copy();
                dtCurrent.TableName = returnValue;
                dtCurrent.AcceptChanges();
                DataSetSerializationInfo dssiPersisted = DataSetSerializationInfo.GetPersited();
                if (dssiPersisted != null)
                {
                    // New name: the table is appended, and one entry is appended to each list. The
                    // entries land at the same index as the table, provided the lists already had
                    // one entry per table.
                    if (dssiPersisted.Ds.Tables.Contains(dtCurrent.TableName) == false)
                    {
                        dtCurrent.DisplayExpression = checkBoxKilnoti.Checked.ToString();
                        dssiPersisted.Ds.Tables.Add(dtCurrent.Copy());
                        // Kilnoti on the store holds the latest checkbox state, while each table
                        // keeps its own copy in DisplayExpression.
                        dssiPersisted.Kilnoti = checkBoxKilnoti.Checked;
                        dssiPersisted.oneDimensionLine.Add(checkBoxOneDimensionLine.Checked);
                        dssiPersisted.filteringCategories.Add(GetCategoriesFilter());
                        dssiPersisted.Persist();
                    }
                    else
                    {
                        // Existing name: RemoveAtIndex is given the old table and its index, then
                        // the new copy and its list entries are appended. A replaced preset
                        // therefore moves to the end of the collection.
                        foreach (DataTable dt in dssiPersisted.Ds.Tables)
                        {
                            if (dt.TableName == dtCurrent.TableName)
                            {
                                int index = dssiPersisted.Ds.Tables.IndexOf(dt);
                                dssiPersisted.RemoveAtIndex(index, dt);
                                break;
                            }
                        }
                        dtCurrent.DisplayExpression = checkBoxKilnoti.Checked.ToString();
                        dssiPersisted.Ds.Tables.Add(dtCurrent.Copy());
                        dssiPersisted.oneDimensionLine.Add(checkBoxOneDimensionLine.Checked);
                        dssiPersisted.filteringCategories.Add(GetCategoriesFilter());
                        dssiPersisted.Kilnoti = checkBoxKilnoti.Checked;
                        dssiPersisted.Persist();
                    }
                }
                else
                {
                    // With no persisted store yet, a new DataSet holding only this table starts
                    // one. The copy made above goes in directly.
                    DataSet dsCurrent = new DataSet();
                    dtCurrent.DisplayExpression = checkBoxKilnoti.Checked.ToString();
                    dsCurrent.Tables.Add(dtCurrent);
                    // The constructor receives the DataSet and the table's name, and one list
                    // entry of each kind is then added for the single table.
                    DataSetSerializationInfo dssiTemp = new DataSetSerializationInfo(dsCurrent, dtCurrent.TableName);
                    dssiTemp.oneDimensionLine.Add(checkBoxOneDimensionLine.Checked);
                    dssiTemp.filteringCategories.Add(GetCategoriesFilter());
                    dssiTemp.Kilnoti = checkBoxKilnoti.Checked;
                    dssiTemp.Persist();
                    
                }
                // The store is read back from persistence so the grid binds to the saved table
                // rather than the working copy. If no store comes back, the grid stays on its
                // previous view.
                DataSetSerializationInfo dssi = DataSetSerializationInfo.GetPersited();
                if (dssi != null)
                {
                    dgData.DataSource = dssi.Ds.Tables[returnValue].DefaultView;
                    dataTView = dssi.Ds.Tables[returnValue].DefaultView;
                    IList<string> DTableNameList = new List<string>();
                    foreach (DataTable dt in dssi.Ds.Tables)
                    {
                        DTableNameList.Add(dt.TableName);
                    }
                    // Names are sorted with the default string comparer before binding, so for
                    // example "b" and "A" show as "A", "b".
                    DTableNameList = DTableNameList.OrderBy(x => x).ToList();

                    // Replacing the combo box's DataSource and selection can raise
                    // dimensionPresetComboBox_SelectedIndexChanged, which rebinds the grid from
                    // the store again.
                    dimensionPresetComboBox.DataSource = DTableNameList;
                    dimensionPresetComboBox.SelectedText = returnValue;
                    dimensionPresetComboBox.SelectedItem = returnValue;
                    dimensionPresetComboBox.BindingContext = this.BindingContext;
                }
                else { }
                // A preset now exists, so rename and delete become available.
                buttonRename.Enabled = true;
                buttonDelete.Enabled = true;
                ProcessDimensioningSettingTable();
            }       
        }

        /// <summary>
        /// Packs the three category checkboxes in the order architectural, mechanical, structural.
        /// This is the value stored per preset and read back in
        /// dimensionPresetComboBox_SelectedIndexChanged.
        /// </summary>
        private FilteringCategories GetCategoriesFilter()
        {
            FilteringCategories fcTemp = new FilteringCategories(checkBoxArchitectural.Checked, checkBoxMechanical.Checked, checkBoxStructural.Checked);
            return fcTemp;
        }

        /// <summary>
        /// Stores the grid under the preset name shown in the combo box, and does nothing when
        /// there is no store or it holds no tables. A name not yet in the store is added, with its
        /// Kilnoti flag, through a new DataSetSerializationInfo over the same DataSet. An existing
        /// name is replaced as in button2_Click and also becomes DefaultTableName, the table
        /// FormShowData_Load opens.
        /// </summary>
        private void btDefault_Click(object sender, EventArgs e)
        {
            DataView dtvCurrent = (DataView)dgData.DataSource;

            DataTable dtCurrent = dtvCurrent.Table.Copy();
            dtCurrent.TableName = (string)dimensionPresetComboBox.SelectedItem;           
            dtCurrent.AcceptChanges();
            DataSetSerializationInfo dssi = DataSetSerializationInfo.GetPersited();
            if (dssi != null)
            {
                if (dssi.Ds.Tables.Count != 0)
                {
                    if (dssi.Ds.Tables.Contains(dtCurrent.TableName) == false)
                    {

                        dssi.Ds.Tables.Add(dtCurrent);
                        DataSetSerializationInfo dssiTemp = new DataSetSerializationInfo(dssi.Ds, dtCurrent.TableName);
                        dssiTemp.Kilnoti = checkBoxKilnoti.Checked;
                        dssiTemp.Persist();
                        
                    }
                    else
                    {
                        foreach (DataTable dt in dssi.Ds.Tables)
                        {
                            if (dt.TableName == dtCurrent.TableName)
                            {
                                int index = dssi.Ds.Tables.IndexOf(dt);
                                dssi.RemoveAtIndex(index, dt);
                                break;
                            }
                        }
                        // The flag is written into DisplayExpression before the table is added,
                        // matching what dimensionPresetComboBox_SelectedIndexChanged parses.
                        dtCurrent.DisplayExpression = checkBoxKilnoti.Checked.ToString();
                        dssi.Ds.Tables.Add(dtCurrent);
                        dssi.oneDimensionLine.Add(checkBoxOneDimensionLine.Checked);
                        dssi.filteringCategories.Add(GetCategoriesFilter());
                        dssi.DefaultTableName = dtCurrent.TableName;
                        dssi.Persist();
                    }
                }
            }
            else
            {
                
            }
        }

        /// <summary>
        /// Runs while the form closes and writes the grid back under the selected preset, following
        /// the same steps as btDefault_Click. AcceptChanges on the bound table first marks its
        /// edits as committed, so the copy and the live table agree. Any exception is written to
        /// the debug output with the method name from TargetSite and then swallowed.
        /// </summary>
        private void SetDefaultConifguration()
        {
            try
            {
                DataView dtvCurrent = (DataView)dgData.DataSource;
                dtvCurrent.Table.AcceptChanges();
                DataTable dtCurrent = dtvCurrent.Table.Copy();
                dtCurrent.TableName = (string)dimensionPresetComboBox.SelectedItem;
                dtCurrent.AcceptChanges();
                DataSetSerializationInfo dssi = DataSetSerializationInfo.GetPersited();
                if (dssi != null)
                {
                    if (dssi.Ds.Tables.Count != 0)
                    {
                        if (dssi.Ds.Tables.Contains(dtCurrent.TableName) == false)
                        {

                            dssi.Ds.Tables.Add(dtCurrent);
                            DataSetSerializationInfo dssiTemp = new DataSetSerializationInfo(dssi.Ds, dtCurrent.TableName);
                            dssiTemp.Kilnoti = checkBoxKilnoti.Checked;
                            dssiTemp.Persist();

                        }
                        else
                        {
                            foreach (DataTable dt in dssi.Ds.Tables)
                            {
                                if (dt.TableName == dtCurrent.TableName)
                                {
                                    int index = dssi.Ds.Tables.IndexOf(dt);
                                    dssi.RemoveAtIndex(index, dt);
                                    break;
                                }
                            }
                            dtCurrent.DisplayExpression = checkBoxKilnoti.Checked.ToString();
                            dssi.Ds.Tables.Add(dtCurrent);
                            dssi.oneDimensionLine.Add(checkBoxOneDimensionLine.Checked);
                            dssi.filteringCategories.Add(GetCategoriesFilter());
                            dssi.DefaultTableName = dtCurrent.TableName;
                            dssi.Persist();
                        }
                    }
                }
                else
                {

                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine("Exception in: " + e.TargetSite.Name + ". Message: " + e.Message);
            }

        }



        /// <summary>
        /// Restores the window position. It binds the default preset when the store holds tables,
        /// or builds the initial configuration with rename and delete disabled when there is no
        /// store. After a Refresh, the binding is applied a second time. Then the category lists
        /// are loaded, filtering and cell rules run, column 3 follows the one-dimension-line
        /// checkbox, and form settings may be bound to an XML file.
        /// </summary>
        private void FormShowData_Load(object sender, EventArgs e)
        {
            SetPosition();
            DataSetSerializationInfo dssi = DataSetSerializationInfo.GetPersited();
            if (dssi != null)
            {
                if (dssi.Ds.Tables.Count > 0)
                {
                    // DefaultTableName must name a table in the store. Otherwise the name indexer
                    // returns null and reading DefaultView throws.
                    dgData.DataSource = dssi.Ds.Tables[dssi.DefaultTableName].DefaultView;
                    IList<string> DTableNameList = new List<string>();
                    foreach (DataTable dt in dssi.Ds.Tables)
                    {
                        DTableNameList.Add(dt.TableName);
                    }
                    DTableNameList = DTableNameList.OrderBy(x => x).ToList();
                    dataTView = dssi.Ds.Tables[dssi.DefaultTableName].DefaultView;
                    dimensionPresetComboBox.DataSource = DTableNameList;
                    dimensionPresetComboBox.SelectedText = dssi.DefaultTableName;
                    dimensionPresetComboBox.SelectedItem = dssi.DefaultTableName;
                    dimensionPresetComboBox.BindingContext = this.BindingContext;

                }
            }
            else
            {
                // With no store, the grid is filled by InitalizeDefaultConfiguration. Rename and
                // delete stay off until a preset is saved, when button2_Click enables them.
                InitalizeDefaultConfiguration();
                buttonRename.Enabled = false;
                buttonDelete.Enabled = false;
            }

            this.Refresh();
            // The same binding as above runs again after the form has been refreshed.
            if (dssi != null)
            {
                if (dssi.Ds.Tables.Count > 0)
                {
                    dgData.DataSource = dssi.Ds.Tables[dssi.DefaultTableName].DefaultView;
                    IList<string> DTableNameList = new List<string>();
                    foreach (DataTable dt in dssi.Ds.Tables)
                    {
                        DTableNameList.Add(dt.TableName);
                    }
                    DTableNameList = DTableNameList.OrderBy(x => x).ToList();
                    dataTView = dssi.Ds.Tables[dssi.DefaultTableName].DefaultView;
                    dimensionPresetComboBox.DataSource = DTableNameList;
                    dimensionPresetComboBox.SelectedText = dssi.DefaultTableName;
                    dimensionPresetComboBox.SelectedItem = dssi.DefaultTableName;
                    dimensionPresetComboBox.BindingContext = this.BindingContext;
                }
            }
            // The four category id lists must be loaded before ProccesCategoryHiding, which builds
            // the row filter from them. Common categories are always shown, the others only while
            // their checkbox is ticked.
            DimensionCategorysList dsl = new DimensionCategorysList();
            architecturalCategories = dsl.GetArchitecturalcategoriesList();
            mechanicalCategories = dsl.GetMechanicalCategoriesList();
            structuralCategories = dsl.GetStructuralCategoriesList();
            commonCategories = dsl.GetCommoncategoriesList();
            ProccesCategoryHiding();

            ProcessDimensioningSettingTable();
            // Column 3 is hidden while the one-dimension-line option is on, as in
            // cbOneDimensionLine_CheckedChanged.
            if (checkBoxOneDimensionLine.Checked)
            {
                dgData.Columns[3].Visible = false;
            }
            else
            {
                dgData.Columns[3].Visible = true;
            }
            // Same toggle through FullRowSelect as in dgData_CellValueChanged, here with a grid
            // Refresh before the original mode is restored.
            var currMode = dgData.SelectionMode;
            dgData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgData.Refresh();
            dgData.SelectionMode = currMode;


            // Form settings are bound to the XML file only under the configuration this check
            // selects.
            if (BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                BrinoNo.Common.UI.ConfigurabelFormSettingsAutomatic.BindFormSettingsToFile(this, "FormCategoryShowData.xml");
            }   
        }

        /// <summary>
        /// Recomputes values, read-only flags and styles for every row the grid currently shows, so
        /// it is called after each rebind, filter change and sort. The rules match
        /// dgData_CellValueChanged for column 2, except that an enabled ordinary row keeps column 5
        /// if it is already set; then columns 3 and 4 are cleared and column 3 is locked. Otherwise
        /// column 4 is set and column 3 cleared. Example: an enabled ordinary row with 3 true, 4
        /// false and 5 false becomes 3 false, 4 true and 5 false.
        /// </summary>
        private void ProcessDimensioningSettingTable()
        {
            DataView dtvCurrent = (DataView)dgData.DataSource;
            DataTable dtCurrent = dtvCurrent.Table;
            DataGridViewCellStyle enabledCell = new DataGridViewCellStyle();
            enabledCell.BackColor = System.Drawing.Color.White;
            enabledCell.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DataGridViewCellStyle disabledCell = new DataGridViewCellStyle();
            disabledCell.BackColor = System.Drawing.Color.LightGray;
            disabledCell.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DataGridViewCellStyle transparentCell = new DataGridViewCellStyle();
            transparentCell.BackColor = BackColor;
            transparentCell.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // dgData.Rows holds only rows that pass the DataView's RowFilter, so rows of hidden
            // categories are not touched. Values written here go into the underlying DataRows.
            foreach (DataGridViewRow row in dgData.Rows)
            {
                bool rowEnabled = false;
                int rowDelimeterId = 0;
                bool categoryOnlyCenterLine = false;
                bool categoryNoCenterLine = false;

                // As in dgData_CellValueChanged, whatever was read before a failing cast is kept,
                // and the rest stays at false and 0.
                try
                {
                    rowEnabled = (bool)dgData[2, row.Index].Value;
                    rowDelimeterId = (int)dgData[0, row.Index].Value;
                }
                catch (Exception) { }
                if (IsCategoryOnlyCenterLine(rowDelimeterId))
                {
                    categoryOnlyCenterLine = true;
                }
                if (IsCategoryNoCenterLine(rowDelimeterId))
                {
                    categoryNoCenterLine = true;
                }

                if (rowEnabled)
                    {
                        if (categoryOnlyCenterLine)
                        {
                            dgData[3, row.Index].Value = false;
                            dgData[4, row.Index].Value = false;
                            dgData[5, row.Index].Value = true;
                            dgData[3, row.Index].ReadOnly = true;
                            dgData[4, row.Index].ReadOnly = true;
                            dgData[3, row.Index].Style = transparentCell;
                            dgData[4, row.Index].Style = transparentCell;
                            dgData[5, row.Index].ReadOnly = false;
                            dgData[5, row.Index].Style = enabledCell;


                        }
                        else if (categoryNoCenterLine)
                        {
                            dgData[3, row.Index].Value = false;
                            dgData[4, row.Index].Value = true;
                            dgData[5, row.Index].Value = false;
                            dgData[3, row.Index].ReadOnly = false;
                            dgData[4, row.Index].ReadOnly = false;
                            dgData[5, row.Index].ReadOnly = true;
                            dgData[3, row.Index].Style = enabledCell;
                            dgData[4, row.Index].Style = enabledCell;
                            dgData[5, row.Index].Style = transparentCell;
                        }
                        else
                        {
                            // Column 5 must hold a bool here, since this cast is outside the try
                            // block.
                            if (!(bool)dgData[5, row.Index].Value)
                            {
                                dgData[3, row.Index].Value = false;
                                dgData[4, row.Index].Value = true;
                                dgData[5, row.Index].Value = false;
                                dgData[3, row.Index].ReadOnly = false;
                                dgData[4, row.Index].ReadOnly = false;
                                dgData[5, row.Index].ReadOnly = false;
                                dgData[3, row.Index].Style = enabledCell;
                                dgData[4, row.Index].Style = enabledCell;
                                dgData[5, row.Index].Style = enabledCell;
                            }
                            else
                            {
                                dgData[3, row.Index].Value = false;
                                dgData[4, row.Index].Value = false;
                                dgData[3, row.Index].ReadOnly = true;
                                dgData[4, row.Index].ReadOnly = false;
                                dgData[3, row.Index].Style = transparentCell;
                                dgData[4, row.Index].Style = enabledCell;
                            }
                        }
                    }
                    else
                    {
                        dgData[3, row.Index].Value = false;
                        dgData[4, row.Index].Value = false;
                        dgData[5, row.Index].Value = false;
                        dgData[3, row.Index].ReadOnly = true;
                        dgData[4, row.Index].ReadOnly = true;
                        dgData[5, row.Index].ReadOnly = true;
                        dgData[3, row.Index].Style = transparentCell;
                        dgData[4, row.Index].Style = transparentCell;
                        dgData[5, row.Index].Style = transparentCell;

                }

               
            }

            // Same selection-mode toggle as at the end of dgData_CellValueChanged.
            var currMode = dgData.SelectionMode;
            dgData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgData.SelectionMode = currMode;
        }

        /// <summary>
        /// Accepts the dialog. The grid is copied under the selected preset name with the Kilnoti
        /// flag in DisplayExpression and placed into the in-memory store, which also gets the list
        /// entries, the Kilnoti flag and DefaultTableName. This method does not call Persist; the
        /// store is handed over through dataSSIAuto with ExitCode "autoSelect". Close then runs
        /// FormClosing, which persists the grid through SetDefaultConifguration. With no store,
        /// dataSSIAuto is set to null.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            DataView dtvCurrent = (DataView)dgData.DataSource;
            DataTable dtCurrent = dtvCurrent.Table.Copy();
            dtCurrent.TableName = (string)dimensionPresetComboBox.SelectedItem;
            dtCurrent.DisplayExpression = checkBoxKilnoti.Checked.ToString();
            dtCurrent.AcceptChanges();
            DataSetSerializationInfo dssi = DataSetSerializationInfo.GetPersited();
            try
            {
                if (dssi != null)
                {
                    if (dssi.Ds.Tables.Contains(dtCurrent.TableName) == false)
                    {

                        // The store's own DataSet gets a further copy of the table, so later edits
                        // in the grid do not reach it.
                        DataSet dsTemp = dssi.Ds;
                        DataTable dtTemp = dtCurrent.Copy();
                        dsTemp.Tables.Add(dtTemp);
                        // Appends to oneDimensionLine, matching the table just added at the end of
                        // the collection. Any exception in this block is swallowed, and the dialog
                        // still closes with OK.
                        dssi.oneDimensionLine.Add(checkBoxOneDimensionLine.Checked);
                        dssi.filteringCategories.Add(GetCategoriesFilter());
                        dssi.Kilnoti = checkBoxKilnoti.Checked;
                        dssi.DefaultTableName = dtCurrent.TableName;
                    }
                    else
                    {
                        // An existing preset is removed through RemoveAtIndex and its replacement
                        // appended at the end, with the list entries appended alongside.
                        foreach (DataTable dt in dssi.Ds.Tables)
                        {
                            if (dt.TableName == dtCurrent.TableName)
                            {
                                int index = dssi.Ds.Tables.IndexOf(dt);
                                dssi.RemoveAtIndex(index, dt);
                                break;
                            }
                        }
                        DataTable dtTemp = dtCurrent.Copy();
                        dssi.Ds.Tables.Add(dtTemp);
                        int indexInCollection = dssi.Ds.Tables.IndexOf(dtTemp);
                        dssi.oneDimensionLine.Add(checkBoxOneDimensionLine.Checked);
                        dssi.filteringCategories.Add(GetCategoriesFilter());
                        dssi.Kilnoti = checkBoxKilnoti.Checked;
                        dssi.DefaultTableName = dtCurrent.TableName;
                    }
                }
                else
                {

                }
            }
            catch
            { }
            this.dataSSIAuto = dssi;
            this.ExitCode = "autoSelect";            
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Ticks the Kilnoti checkbox when Revit's active view is not a 3D view. For a 3D view the
        /// checkbox is left as it was, not cleared. This needs _uiApp to have an active UI
        /// document.
        /// </summary>
        public void SetCbKiltontiByViewType()
        {
            Autodesk.Revit.DB.View currentView = _uiApp.ActiveUIDocument.ActiveView;
            if (currentView.ViewType != ViewType.ThreeD)
            {
                checkBoxKilnoti.Checked = true;
            }

        }

        /// <summary>
        /// Each category checkbox rebuilds the filter and then reprocesses the rows now visible.
        /// The order matters because ProcessDimensioningSettingTable only walks the rows the filter
        /// lets through.
        /// </summary>
        private void cbArchitectural_CheckedChanged(object sender, EventArgs e)
        {
            ProccesCategoryHiding();
            ProcessDimensioningSettingTable();
        }

        /// <summary>
        /// Builds one RowFilter that shows the common categories plus the architectural, structural
        /// and mechanical ones whose checkboxes are ticked, joined with OR. Example: common [1]
        /// with architectural [2, 3] ticked gives "CategoryID = '1' OR CategoryID = '2' OR
        /// CategoryID = '3'". When every contributing list is empty, the filter is empty and all
        /// rows show.
        /// </summary>
        private void ProccesCategoryHiding()
        {
            String architecturalSelectClause = FormatRowFilter(architecturalCategories);
            String architecturalHideClause = FormatRowFilterInverted(architecturalCategories);
            String mechanicalelectClause = FormatRowFilter(mechanicalCategories);
            String mechanicalHideClause = FormatRowFilterInverted(mechanicalCategories);
            String structuralSelectClause = FormatRowFilter(structuralCategories);
            String structuralHideClause = FormatRowFilterInverted(structuralCategories);
            String commonSelectClause = FormatRowFilter(commonCategories);
            String totalSelectClause = string.Empty;
            totalSelectClause += commonSelectClause;

            
            
            if (checkBoxArchitectural.Checked)
            {
                // The length check avoids a leading OR when the common list contributed nothing.
                if (totalSelectClause.Length == 0)
                {
                    totalSelectClause += architecturalSelectClause;
                }
                else
                {
                    totalSelectClause += " OR " + architecturalSelectClause;
                }
            }
            if (checkBoxStructural.Checked)
            {
                if (totalSelectClause.Length == 0)
                {
                    totalSelectClause += structuralSelectClause;
                }
                else
                {
                    totalSelectClause += " OR " + structuralSelectClause;
                }

            }
            
            if (checkBoxMechanical.Checked)
            {
                if (totalSelectClause.Length == 0)
                {
                    totalSelectClause += mechanicalelectClause;
                }
                else
                {
                    totalSelectClause += " OR " + mechanicalelectClause;
                }
            }        

            DataView dtvCurrent = (DataView)dgData.DataSource;
            dtvCurrent.RowFilter = "";
            dtvCurrent.RowFilter = totalSelectClause;
            dgData.DataSource = dtvCurrent;   
            // Column 0 holds the row id read by the cell rules and is kept hidden after rebinding.
            dgData.Columns[0].Visible = false;

        }



        /// <summary>
        /// Replaces the grid view's RowFilter with the inverted clause for the given ids. Nothing
        /// happens unless the grid is bound to a DataView.
        /// </summary>
        private void HideCategoriesInDataTable(List<int> categoryList)
        {
                        
            string rowFilter = FormatRowFilterInverted(categoryList);          
            if (dgData.DataSource != null)
            {
                if (dgData.DataSource is DataView)
                {
                    DataView dataView = (DataView)dgData.DataSource;
                    dataView.RowFilter = rowFilter;
                    dgData.DataSource = dataView;
                }
            }
        }

        /// <summary>
        /// Works like HideCategoriesInDataTable, but uses the clause that matches the given ids and
        /// replaces any filter already set.
        /// </summary>
        private void ShowCategoriesInDataTable(List<int> categoryList)
        {

            string rowFilter = FormatRowFilter(categoryList);
            if (dgData.DataSource != null)
            {
                if (dgData.DataSource is DataView)
                {
                    DataView dataView = (DataView)dgData.DataSource;                    
                    dataView.RowFilter = rowFilter;
                    dgData.DataSource = dataView;
                }
            }
        }

        /// <summary>
        /// Joins one equality test per id with OR, quoting each id as text. Example: [5, 7] gives
        /// "CategoryID = '5' OR CategoryID = '7'". An empty list gives an empty string, which as a
        /// RowFilter shows every row.
        /// </summary>
        private string FormatRowFilter(List<int> categoryList)
        {
            string temp = "";
            int maxIndex = categoryList.Count - 1;
            for (var i = 0; i <= maxIndex; i++)
            {
                temp = temp + "CategoryID = '" + categoryList[i].ToString() + "'";
                if (i != maxIndex)
                {
                    temp = temp + " OR ";
                }
            }
            return temp;
        }

        /// <summary>
        /// Same shape with &lt;&gt; tests. Example: [5, 7] gives "CategoryID &lt;&gt; '5' OR
        /// CategoryID &lt;&gt; '7'", and an empty list gives an empty string.
        /// </summary>
        private string FormatRowFilterInverted(List<int> categoryList)
        {
            string temp = "";
            int maxIndex = categoryList.Count - 1;
            for (var i = 0; i <= maxIndex; i++)
            {
                temp = temp + "CategoryID <> '" + categoryList[i].ToString() + "'";
                if (i != maxIndex)
                {
                    temp = temp + " OR ";
                }
            }
            return temp;
        }

        /// <summary>
        /// Same two steps as cbArchitectural_CheckedChanged, in the same order.
        /// </summary>
        private void cbStructural_CheckedChanged(object sender, EventArgs e)
        {
            ProccesCategoryHiding();
            ProcessDimensioningSettingTable();
        }

        private void cbMechanical_CheckedChanged(object sender, EventArgs e)
        {
            ProccesCategoryHiding();
            ProcessDimensioningSettingTable();
        }

        /// <summary>
        /// Hides column 3 while the one-dimension-line option is ticked. Only visibility changes;
        /// the column's values stay as they are.
        /// </summary>
        private void cbOneDimensionLine_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxOneDimensionLine.Checked)
            {
                dgData.Columns[3].Visible = false;
            }
            else
            {
                dgData.Columns[3].Visible = true;
            }
        }

        /// <summary>
        /// Sorting reorders the rows, so the cell rules run again for the rows in their new order.
        /// </summary>
        private void dgData_Sorted(object sender, EventArgs e)
        {
            ProcessDimensioningSettingTable();
        }

        /// <summary>
        /// Asks for a preset name in the value dialog. Cancelling returns an empty string, the same
        /// value as an empty entry, so callers cannot tell the two apart.
        /// </summary>
        private string GetPressetName()
        {
            Extentions.Common.Controls.FormGetValue frm = new Extentions.Common.Controls.FormGetValue(Ac.Mui.Localization.GetString("buttonRename"), typeof(string));
            frm.labelValue.Text = Ac.Mui.Localization.GetString("globalCaptionEnterConfigName");
            frm.ShowDialog();
            if (frm.DialogResult == DialogResult.OK)
            {
                return frm.ReturnValue;
            }
            else
            {
                return "";
            }
        }
    }
}
