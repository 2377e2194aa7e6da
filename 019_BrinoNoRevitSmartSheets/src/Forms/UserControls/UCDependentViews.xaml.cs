/*
 * Lets the user pick a Revit view that already has dependent views, tick some of those dependents,
 * tick other views of the same class, and then create matching dependent views on each ticked
 * view. The constructor collects every View in the active document once and lists the views that
 * have dependents in the combo box. Choosing a combo entry fills the dependent grid and rebuilds
 * the target grid through PopulateViewsToDataGrid. Three dictionaries link grid and combo rows
 * back to Revit View objects, and the checkbox handlers count ticked rows in both grids to decide
 * whether the duplicate button is enabled. The duplicate handler asks for rule parameters, creates
 * one dependent per ticked target and ticked dependent pair, copies the chosen settings, reports
 * the result and closes the host window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using BrinoNo.ElementExtentions;

using BrinoNo.Utilities;
using BrinoNo.Utilities.DataGridViewUtils;

using BrinoNo.Global;
using BrinoNo.Revit.SmartSheets.Classes;

using BrinoNo.ElementUtils;
using BrinoNo.Revit.Extentions.Common;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Revit.Extentions.Common.Controls;


using View = Autodesk.Revit.DB.View;
using MessageBox = System.Windows.MessageBox;


namespace BrinoNo.Revit.SmartSheets.Forms.UserControls
{
    /// <summary>
    /// Interaction logic for UCDependentViews.xaml
    /// </summary>
    public partial class UCDependentViews : System.Windows.Controls.UserControl
    {
        public Autodesk.Revit.UI.UIApplication _uiApp;
 
        /// <summary>
        /// Views listed in the combo box, each mapped to its combo position. Entries are added in
        /// the same order as the combo items, right after a Clear, so ElementAt(SelectedIndex) in
        /// the selection handler finds the view the user picked.
        /// </summary>
        private Dictionary<Autodesk.Revit.DB.View, int> availableViewsForDependent = new Dictionary<Autodesk.Revit.DB.View, int>();
        /// <summary>
        /// Target views shown in dataGridSelectViews, each mapped to its row index. It is cleared
        /// and rebuilt each time PopulateViewsToDataGrid runs, and the duplicate handler searches
        /// its keys to turn a ticked row back into a View.
        /// </summary>
        private Dictionary<Autodesk.Revit.DB.View, int> availableViews = new Dictionary<Autodesk.Revit.DB.View, int>();
        /// <summary>
        /// Dependent views of the currently chosen combo view, each mapped to its row in
        /// dataGridSelectDependent. It is cleared on every combo selection change.
        /// </summary>
        private Dictionary<Autodesk.Revit.DB.View, int> availableViewsDep = new Dictionary<Autodesk.Revit.DB.View, int>();

        private Document document;
        private ElementBrowser ucontrol = new ElementBrowser();
        public FormExitCodes ExitCode = FormExitCodes.None;

        public bool IsLoaded = false;
        public DialogResult dialogResult = DialogResult.OK;

        /// <summary>
        /// Every View element in the document, collected once in the constructor and reused on each
        /// combo change. Views created later do not appear until a new control is built.
        /// </summary>
        private IList<Element> views;

        /// <summary>
        /// SetUCTitles must run after InitializeComponent because it writes to named controls and
        /// to grid columns by index. When no view has a dependent, a message is shown and the
        /// select-all buttons and the combo are disabled, but the control is still built and can be
        /// shown.
        /// </summary>
        public UCDependentViews(Autodesk.Revit.UI.UIApplication uiApp, List<ElementInfoCS> allElements)
        {
            InitializeComponent();
            SetUCTitles();
            document = uiApp.ActiveUIDocument.Document;
            FilteredElementCollector collector = new FilteredElementCollector(document);
            views = collector.OfClass(typeof(View)).ToElements();
            DataGridSort sortHandler = new DataGridSort();
            // Both grids share one DataGridSort instance for their Sorting events.
            dataGridSelectViews.Sorting += new DataGridSortingEventHandler(sortHandler.SortHandler);
            dataGridSelectDependent.Sorting += new DataGridSortingEventHandler(sortHandler.SortHandler);

            int viewsWithDepView = PopulateViewsWithDependentToCombo(document, views);
            document = uiApp.ActiveUIDocument.Document;
            if (viewsWithDepView == 0)
            {
                MessageBox.Show(Ac.Mui.Localization.GetString("msg_NoDependentViews"));

                buttonSelectAllPrimary.IsEnabled = false;
                buttonSelectAllDependent.IsEnabled = false;
                comboBoxSelectViewForDependent.IsEnabled = false;
            }
        }

        /// <summary>
        /// Builds the target table for a chosen source view and returns its row count. A view gets
        /// a row only if all of these hold: it is not a dependent itself (its primary id is
        /// negative), it can be duplicated as a dependent, it is not the source (same name and same
        /// ViewType), and its runtime class matches the source's. For example, with a ViewPlan
        /// source "Level 1", a second non-dependent ViewPlan "Level 2" gets a row, while a
        /// ViewSection does not. The fifth column holds the class name and has no localized header.
        /// </summary>
        private int PopulateViewsToDataGrid(IList<Element> views, Element parentViewEl)
        {
            DataTable data = new DataTable();
            availableViews.Clear();
            data.Columns.Add(GlobalConstantsSS.ColumnName_Selected, typeof(bool));
            data.Columns.Add(GlobalConstantsSS.ColumnName_ViewName, typeof(string));
            data.Columns.Add(GlobalConstantsSS.ColumnName_ViewType, typeof(string));
            data.Columns.Add(GlobalConstantsSS.ColumnName_Discipline, typeof(string));
            data.Columns.Add(GlobalConstantsSS.ColumnName_ElementType, typeof(string));

            View PEl = parentViewEl as View;

            int availableRowIndex = 0;
            foreach (var item in views)
            {
                bool select = false;
                var el = item as View;
                var vDo = ViewDuplicateOption.AsDependent;
                // The name-and-type test is what excludes the source. A different view that shares
                // both the name and the ViewType would be left out as well.
                if (el.GetPrimaryViewId().IntegerValue < 0 && el.CanViewBeDuplicated(vDo) && (!(PEl.Name == el.Name && PEl.ViewType == el.ViewType)) && (parentViewEl.GetType().Name == item.GetType().Name))
                {
                    data.Rows.Add(new object[] { select, item.Name, el.ViewType, el.Discipline.ToString(), item.GetType().Name});
                    // The row index is recorded only for rows actually added, so the values run 0,
                    // 1, 2… in row order.
                    availableViews.Add(el, availableRowIndex);
                    availableRowIndex += 1;
                }
            }

            // One string per available view, duplicates included, is used as the tree view source.
            // Its count therefore equals the number of grid rows, and that count is the return
            // value.
            var viewtypes = new List<string>();
            var availableViewsCount = availableViews.Keys.Count;
            foreach (var el in availableViews.Keys)
            {
                viewtypes.Add(el.ViewType.ToString());
            }

            treeViewAllViews.ItemsSource = viewtypes;
            dataGridSelectViews.ItemsSource = data.DefaultView;
            int result = viewtypes.Count;
            return result;
        }

        /// <summary>
        /// Clears the combo and the matching dictionary, then lists each view whose
        /// GetDependentViewIds count is above zero as "ViewType: Name". The dictionary value is the
        /// dictionary count before the add, which is also that item's combo index. Returns how many
        /// views were listed, and the constructor uses 0 to disable the selection controls.
        /// </summary>
        private int PopulateViewsWithDependentToCombo(Document document, IList<Element> views)
        {
            availableViewsForDependent.Clear();
            comboBoxSelectViewForDependent.Items.Clear();
            foreach (var item in views)
            {
                View View = item as View;
                var Id = View.GetDependentViewIds().Count;
                if (Id > 0)
                {
                    comboBoxSelectViewForDependent.Items.Add(View.ViewType.ToString() + ": " + View.Name);
                    availableViewsForDependent.Add(View, availableViewsForDependent.Count);
                }
            }
            int result = availableViewsForDependent.Count;
            return result;
        }


        /// <summary>
        /// Hosts this control in a new modal window of 690 by 350 with a localized title. The
        /// document, element and selection arguments are not read. The method returns Succeeded
        /// however the window was closed.
        /// </summary>
        internal Result ShowDialog(List<Autodesk.Revit.DB.Document> _allDocuments, List<ElementInfoCS> _allElements, HashSet<ElementInfoCS> _selectedElements)
        {
            Window mainWindow = new Window();
            mainWindow.Content = this;
            mainWindow.MinHeight = 350;
            mainWindow.MinWidth = 690;
            mainWindow.Height = 350;
            mainWindow.Width = 690;
            mainWindow.Title = Ac.Mui.Localization.GetString("miCreateDependent");
            mainWindow.ShowDialog();

            return Result.Succeeded;
        }

        /// <summary>
        /// Same modal hosting as the other overload. RefreshDataNeeded is not read, and the result
        /// is Succeeded regardless of what the user did.
        /// </summary>
        public Result ShowDialog(bool RefreshDataNeeded)
        {
            Window mainWindow = new Window();
            mainWindow.Content = this;
            mainWindow.MinHeight = 350;
            mainWindow.MinWidth = 690;
            mainWindow.Height = 350;
            mainWindow.Width = 690;
            mainWindow.Title = Ac.Mui.Localization.GetString("miCreateDependent");
            mainWindow.ShowDialog();
            return Result.Succeeded;
        }

        /// <summary>
        /// Assigns localized texts to labels, buttons and grid column headers. The column indexes
        /// 0–1 and 0–3 depend on the column order declared in the XAML, so reordering columns there
        /// shifts these headers.
        /// </summary>
        private void SetUCTitles()
        {
            labelSelectDependent.Content = Ac.Mui.Localization.GetString("lb_selectDependent");
            labelSelectParentView.Content = Ac.Mui.Localization.GetString("lb_selectParent");
            labelSelectViews.Content = Ac.Mui.Localization.GetString("lb_selectViews");
            dataGridSelectDependent.Columns[0].Header = Ac.Mui.Localization.GetString("tb_Header_Select");
            dataGridSelectDependent.Columns[1].Header = Ac.Mui.Localization.GetString("tb_Header_DepViewName");
            dataGridSelectViews.Columns[0].Header = Ac.Mui.Localization.GetString("tb_Header_Select");
            dataGridSelectViews.Columns[1].Header = Ac.Mui.Localization.GetString("tb_Header_ViewName");
            dataGridSelectViews.Columns[2].Header = Ac.Mui.Localization.GetString("tb_Header_ViewType");
            dataGridSelectViews.Columns[3].Header = Ac.Mui.Localization.GetString("tb_Header_Discipline");
            buttonSelectAllDependent.Content = Ac.Mui.Localization.GetString("btn_SelectAll");
            buttonSelectAllPrimary.Content = Ac.Mui.Localization.GetString("btn_SelectAll");
            buttonDuplicateDependent.Content = Ac.Mui.Localization.GetString("btn_Duplicate_Dependent");
            buttonClose.Content = Ac.Mui.Localization.GetString("btn_Close");
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// SelectedIndex is -1 when the combo has no selection, for example after Items.Clear, and
        /// the handler then does nothing.
        /// </summary>
        private void comboBoxSelectViewForDependent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxSelectViewForDependent.SelectedIndex >= 0)
            {
                // Positional lookup into the dictionary. It matches the combo because both were
                // filled in the same loop in the same order.
                var availableView = availableViewsForDependent.ElementAt(comboBoxSelectViewForDependent.SelectedIndex);
                // These are the ids of the chosen view's dependents, despite the variable name.
                // Each id becomes one row of the dependent grid.
                var primaryViewId = availableView.Key.GetDependentViewIds();
               
                DataTable data = new DataTable();
                data.Columns.Add(GlobalConstantsSS.ColumnName_Selected, typeof(bool));
                data.Columns.Add(GlobalConstantsSS.ColumnName_ViewName, typeof(string));
                int availableRowIndex = 0;
                availableViewsDep.Clear();

                foreach (ElementId vId in primaryViewId)
                {
                    bool select = false;
                    View el = (View)CollectorUtils.GetElement(document, vId);
                    data.Rows.Add(new object[] { select, el.Name });
                    availableViewsDep.Add(el, availableRowIndex);
                    availableRowIndex += 1;
                }

                // The dependent grid is replaced before the target grid, so any ticks in either
                // grid from an earlier choice are lost.
                dataGridSelectDependent.ItemsSource = data.DefaultView;
                // Targets are filtered against the chosen view, so the source itself and views of
                // another class are excluded. When nothing qualifies, a message is shown and the
                // target grid is left empty.
                int availableViewsCount = PopulateViewsToDataGrid(views, availableView.Key);
                if (availableViewsCount == 0)
                {
                    UtilitiesSS.ShowMessage("msg_NoViewsToCopy");
                }
            }
        }

        /// <summary>
        /// Toggles all rows of the dependent grid. The mode comes from the button's current text:
        /// if it reads the localized Deselect All, every row is unticked and duplication is
        /// disabled. Otherwise every row is ticked and the button text flips. Nothing happens until
        /// both grids have a source, which they get from the combo selection.
        /// </summary>
        private void buttonSelectAllDependent_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridSelectDependent.ItemsSource == null || dataGridSelectViews.ItemsSource == null)
            {
                return;
            }
            DataTable dT = ((DataView)dataGridSelectDependent.ItemsSource).Table;
            DataTable dB = ((DataView)dataGridSelectViews.ItemsSource).Table;
            if (buttonSelectAllDependent.Content.ToString() == Ac.Mui.Localization.GetString("btn_DeselectAll"))
            {
                for (int i = 0; i < dT.Rows.Count; i++)
                {
                    dT.Rows[i][GlobalConstantsSS.ColumnName_Selected] = false;
                }
                dataGridSelectDependent.ItemsSource = dT.DefaultView;
                buttonSelectAllDependent.Content = Ac.Mui.Localization.GetString("btn_SelectAll");
                buttonDuplicateDependent.IsEnabled = false;
            }
            else
            {
                for (int i = 0; i < dT.Rows.Count; i++)
                {
                    dT.Rows[i][GlobalConstantsSS.ColumnName_Selected] = true;
                }
                dataGridSelectDependent.ItemsSource = dT.DefaultView;
                buttonSelectAllDependent.Content = Ac.Mui.Localization.GetString("btn_DeselectAll");
                int s = 0;
                for (int j = 0; j < dB.Rows.Count; j++)
                {
                    // A cell counts as ticked only when its text equals "True". An unset DBNull
                    // cell gives an empty string and is not counted.
                    if (dB.Rows[j][GlobalConstantsSS.ColumnName_Selected].ToString() == true.ToString())
                    {
                        s = s + 1;
                    }
                }
                // After ticking all dependents, duplication is enabled only if at least one target
                // is also ticked. For example, 3 dependents ticked and 0 targets keeps the button
                // in its previous state.
                if (s > 0)
                {
                    buttonDuplicateDependent.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Mirror of the dependent select-all, applied to the target grid. After ticking all
        /// targets, it enables duplication only if at least one dependent row is ticked.
        /// </summary>
        private void buttonSelectAllPrimary_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridSelectDependent.ItemsSource == null || dataGridSelectViews.ItemsSource == null)
            {
                return;
            }
            DataTable dT = ((DataView)dataGridSelectDependent.ItemsSource).Table;
            DataTable dB = ((DataView)dataGridSelectViews.ItemsSource).Table;
            if (buttonSelectAllPrimary.Content.ToString() == Ac.Mui.Localization.GetString("btn_DeselectAll"))
            {
                for (int i = 0; i < dB.Rows.Count; i++)
                {
                    dB.Rows[i][GlobalConstantsSS.ColumnName_Selected] = false;
                }
                dataGridSelectViews.ItemsSource = dB.DefaultView;
                buttonSelectAllPrimary.Content = Ac.Mui.Localization.GetString("btn_SelectAll");
                buttonDuplicateDependent.IsEnabled = false;
            }
            else
            {
                for (int i = 0; i < dB.Rows.Count; i++)
                {
                    dB.Rows[i][GlobalConstantsSS.ColumnName_Selected] = true;
                }
                dataGridSelectViews.ItemsSource = dB.DefaultView;
                buttonSelectAllPrimary.Content = Ac.Mui.Localization.GetString("btn_DeselectAll");
                int s = 0;
                for (int j = 0; j < dT.Rows.Count; j++)
                {
                    if (dT.Rows[j][GlobalConstantsSS.ColumnName_Selected].ToString() == true.ToString())
                    {
                        s = s + 1;
                    }
                }
                if (s > 0)
                {
                    buttonDuplicateDependent.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Handles ticking a checkbox in the target grid. It counts ticked rows in both tables, and
        /// when several target rows are highlighted it ticks all of them, so one click can tick a
        /// multi-row selection. It only ever enables the duplicate button here, when both counts
        /// are above zero.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            int dSel = 0;
            int vSel = 0;

            DataTable dT = ((DataView)dataGridSelectDependent.ItemsSource).Table;
            DataTable dB = ((DataView)dataGridSelectViews.ItemsSource).Table;
            if (dT != null)
            {
                for (int i = 0; i < dT.Rows.Count; i++)
                {
                    if (dT.Rows[i][GlobalConstantsSS.ColumnName_Selected].ToString() == true.ToString())
                    {
                        dSel = dSel + 1;
                    }
                }

                for (int i = 0; i < dB.Rows.Count; i++)
                {
                    if (dB.Rows[i][GlobalConstantsSS.ColumnName_Selected].ToString() == true.ToString())
                    {
                        vSel = vSel + 1;
                    }
                }

                // The counts above are taken before this batch tick, so rows ticked here are not
                // included in vSel.
                if (dataGridSelectViews.SelectedItems.Count > 1)
                {
                    foreach (DataRowView rowView in dataGridSelectViews.SelectedItems)
                    {
                        DataRow row = rowView.Row;
                        row.SetField(GlobalConstantsSS.ColumnName_Selected, true);
                    }
                }
                if (dSel > 0 && vSel > 0)
                {
                    buttonDuplicateDependent.IsEnabled = true;
                }
            }
            else
            {
                buttonDuplicateDependent.IsEnabled = false;
            }
        }

        /// <summary>
        /// Handles unticking in the target grid. It counts ticked rows in both tables, unticks
        /// every highlighted row when more than one is highlighted, and disables duplication when
        /// either count is zero.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            DataTable dT = ((DataView)dataGridSelectDependent.ItemsSource).Table;
            DataTable dB = ((DataView)dataGridSelectViews.ItemsSource).Table;
            int dSel = 0;
            int vSel = 0;
            if (dT != null)
            {
                for (int i = 0; i < dT.Rows.Count; i++)
                {
                    if (dT.Rows[i][GlobalConstantsSS.ColumnName_Selected].ToString() == true.ToString())
                    {
                        dSel = dSel + 1;
                    }
                }

                for (int i = 0; i < dB.Rows.Count; i++)
                {
                    if (dB.Rows[i][GlobalConstantsSS.ColumnName_Selected].ToString() == true.ToString())
                    {
                        vSel = vSel + 1;
                    }
                }
                // The counts were taken before these rows were unticked, so the disable test below
                // uses the earlier state.
                if (dataGridSelectViews.SelectedItems.Count > 1)
                {
                    foreach (DataRowView rowView in dataGridSelectViews.SelectedItems)
                    {
                        DataRow row = rowView.Row;
                        row.SetField(GlobalConstantsSS.ColumnName_Selected, false);
                    }
                }
                if (dSel == 0 || vSel == 0)
                {
                    buttonDuplicateDependent.IsEnabled = false;
                }
            }
            else
            {
                buttonDuplicateDependent.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same logic as CheckBox_Checked, applied to the dependent grid. Highlighted dependent
        /// rows are ticked together, and duplication is enabled when both grids have at least one
        /// ticked row.
        /// </summary>
        private void CheckBoxD_Checked(object sender, RoutedEventArgs e)
        {
            DataTable dT = ((DataView)dataGridSelectDependent.ItemsSource).Table;
            DataTable dB = ((DataView)dataGridSelectViews.ItemsSource).Table;
            int dSel = 0;
            int vSel = 0;
            if (dT != null)
            {
                for (int i = 0; i < dT.Rows.Count; i++)
                {
                    if (dT.Rows[i][GlobalConstantsSS.ColumnName_Selected].ToString() == true.ToString())
                    {
                        dSel = dSel + 1;
                    }
                }

                for (int i = 0; i < dB.Rows.Count; i++)
                {
                    if (dB.Rows[i][GlobalConstantsSS.ColumnName_Selected].ToString() == true.ToString())
                    {
                        vSel = vSel + 1;
                    }
                }
                if (dataGridSelectDependent.SelectedItems.Count > 1)
                {
                    foreach (DataRowView rowView in dataGridSelectDependent.SelectedItems)
                    {
                        DataRow row = rowView.Row;
                        row.SetField(GlobalConstantsSS.ColumnName_Selected, true);
                    }
                }
                if (dSel > 0 && vSel > 0)
                {
                    buttonDuplicateDependent.IsEnabled = true;
                }
            }
            else
            {
                buttonDuplicateDependent.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same logic as CheckBox_Unchecked, applied to the dependent grid. Highlighted dependent
        /// rows are unticked together, and duplication is disabled when either count is zero.
        /// </summary>
        private void CheckBoxD_Unchecked(object sender, RoutedEventArgs e)
        {
            DataTable dT = ((DataView)dataGridSelectDependent.ItemsSource).Table;
            DataTable dB = ((DataView)dataGridSelectViews.ItemsSource).Table;
            int dSel = 0; 
            int vSel = 0;
            if (dT != null)
            {
                for (int i = 0; i < dT.Rows.Count; i++)
                {
                    if (dT.Rows[i][GlobalConstantsSS.ColumnName_Selected].ToString() == true.ToString())
                    {
                        dSel = dSel + 1;
                    }
                }

                for (int i = 0; i < dB.Rows.Count; i++)
                {
                    if (dB.Rows[i][GlobalConstantsSS.ColumnName_Selected].ToString() == true.ToString())
                    {
                        vSel = vSel + 1;
                    }
                }
                if (dataGridSelectDependent.SelectedItems.Count > 1)
                {
                    foreach (DataRowView rowView in dataGridSelectDependent.SelectedItems)
                    {
                        DataRow row = rowView.Row;
                        row.SetField(GlobalConstantsSS.ColumnName_Selected, false);
                    }
                }
                if (dSel == 0 || vSel == 0)
                {
                    buttonDuplicateDependent.IsEnabled = false;
                }
            }
            else
            {
                buttonDuplicateDependent.IsEnabled = false;
            }
        }

        /// <summary>
        /// Window.GetWindow returns null when the control is not hosted in a window, so the close
        /// is skipped in that case.
        /// </summary>
        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Window currentWindow = Window.GetWindow(this);
            if (currentWindow != null)
            {
                currentWindow.Close();
            }
        }

        /// <summary>
        /// Creates new dependent views. For every ticked target row and every ticked dependent row,
        /// the target is duplicated as a dependent, renamed after the dependent, and given the
        /// settings chosen in the rule-parameter dialog. For example, 2 ticked targets and 3 ticked
        /// dependents give up to 6 new views. A summary is shown at the end and the host window
        /// closes.
        /// </summary>
        private void buttonDuplicateDependent_Click(object sender, RoutedEventArgs e)
        {
            List<string>    selectedView = new List<string>();
            List<string>    selectedDependent = new List<string>();

            DataTable dB = ((DataView)dataGridSelectViews.ItemsSource).Table;
            DataTable dT = ((DataView)dataGridSelectDependent.ItemsSource).Table;
            DialogResult result = System.Windows.Forms.DialogResult.Cancel;

            SheetGeneratorInfo data = new SheetGeneratorInfo();
            string dV = string.Empty;
            string dD = string.Empty; 

            // Loads the stored view-template rule set. When none exists, a one-parameter set is
            // built in place: a boolean "view template" option that defaults to false.
            RuleParameterSet rulePsViewTemplates = RuleParameterSet.Init(GlobalConstantsSS.RuleParameterName_ViewTemplate);
            if (rulePsViewTemplates == null)
            {

                rulePsViewTemplates = new RuleParameterSet();
                rulePsViewTemplates.RuleParameters = new List<RuleParameter>();
                RuleParameter ruleParameterViewTemplate = new RuleParameter();
                ruleParameterViewTemplate.Name = GlobalConstantsSS.RuleParameterName_ViewTemplate;
                ruleParameterViewTemplate.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_ViewTemplate;
                ruleParameterViewTemplate.Caption = Ac.Mui.Localization.GetString("CreateSheetsSettings_rbViewTemplate");
                ruleParameterViewTemplate.ValueString = Convert.ToString(false);
                ruleParameterViewTemplate.SetDataType(typeof(bool));

                rulePsViewTemplates.RuleParameters.Add(ruleParameterViewTemplate);
            }
            RuleParameterSet rulePs = null;

            // Shows the rule-parameter dialog and fills data with the copy flags read below (Crop,
            // DetailLevel, Scale, VisualStyle, ViewTemplate). Cancel returns before any view is
            // created.
            result = UtilitiesSS.GetRuleParameters(ref data, out rulePs, rulePsViewTemplates); 
            if (result == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            ViewManager viewManager = new ViewManager();

            for (int j = 0; j < dB.Rows.Count; j++)
            {
                if (dB.Rows[j][GlobalConstantsSS.ColumnName_Selected].ToString() == true.ToString())
                {
                    string primaryViewName = dB.Rows[j][GlobalConstantsSS.ColumnName_ViewName].ToString();
                    View primaryView = null;
                    // The row is matched back to a View by name and ViewType text. If several keys
                    // match, the last one found wins.
                    foreach (View v in availableViews.Keys)
                    {
                        if (v.Name == dB.Rows[j][GlobalConstantsSS.ColumnName_ViewName].ToString() && v.ViewType.ToString() == dB.Rows[j][GlobalConstantsSS.ColumnName_ViewType].ToString())
                        {
                            primaryView = v;
                        }
                    }
                    
                    for (int i = 0; i < dT.Rows.Count; i++)
                    {
                        if (dT.Rows[i][GlobalConstantsSS.ColumnName_Selected].ToString() == true.ToString())
                        {
                            string dependentViewName = dT.Rows[i][GlobalConstantsSS.ColumnName_ViewName].ToString();
                            View dependentView = null;
                            // Dependents are matched by name only, within the chosen source's
                            // dependents.
                            foreach (View dv in availableViewsDep.Keys)
                            {
                                if (dv.Name == dT.Rows[i][GlobalConstantsSS.ColumnName_ViewName].ToString())
                                {
                                    dependentView = dv;
                                }
                            }
                            // Any exception for one pair skips only that pair. The loops go on,
                            // and that pair is not added to the summary.
                            try
                            {
                                var vDO = ViewDuplicateOption.AsDependent;
                                if (primaryView.CanViewBeDuplicated(vDO))
                                {
                                
                                    // The target is duplicated as a dependent, and the document is
                                    // regenerated before the new view is looked up by its id.
                                    ElementId duplicatedViewId = primaryView.Duplicate(vDO);
                                    DocumentRefreshUtils.RegenerateDocument(primaryView.Document);
                                    Autodesk.Revit.DB.View duplicatedView = CollectorUtils.GetElement(primaryView.Document, duplicatedViewId) as Autodesk.Revit.DB.View;
                                    
                                    string name = null;
                                    // Naming rule: if the dependent's name contains its own
                                    // primary view's name, the first occurrence is replaced with
                                    // the target's name. Otherwise the target's name is appended
                                    // after " _ ". For example, dependent "Level 1 - A" under
                                    // "Level 1" copied to "Level 2" becomes "Level 2 - A", while
                                    // dependent "Area A" becomes "Area A _ Level 2".
                                    if (dependentView.Name.IndexOf((CollectorUtils.GetElement(primaryView.Document, dependentView.GetPrimaryViewId().IntegerValue) as Autodesk.Revit.DB.View).Name) < 0)
                                    {
                                        name = dependentView.Name + " _ " + primaryView.Name;
                                    }
                                    else
                                    {
                                        int primaryStart = dependentView.Name.IndexOf((CollectorUtils.GetElement(primaryView.Document, dependentView.GetPrimaryViewId().IntegerValue) as Autodesk.Revit.DB.View).Name);
                                        int primaryLenght = (CollectorUtils.GetElement(primaryView.Document, dependentView.GetPrimaryViewId().IntegerValue) as Autodesk.Revit.DB.View).Name.Length;
                                        string pre = dependentView.Name.Substring(0, primaryStart);
                                        string post = dependentView.Name.Substring(primaryStart + primaryLenght);
                                        name = pre + primaryView.Name + post;
                                    }

                                    if (name != null)
                                    {
                                        try
                                        {
                                            // Setting a name can throw, for example when it is
                                            // already taken. In that case ViewManager supplies
                                            // another name based on the proposed one and the view
                                            // type, and that name is applied instead.
                                            duplicatedView.Name = name;
                                        }
                                        catch (Exception)
                                        {
                                            name = viewManager.GetNewViewName1(name, primaryView.ViewType);
                                            duplicatedView.Name = name;

                                        }
                                    }

                                    DocumentRefreshUtils.RegenerateDocument(primaryView.Document);

                                    var em = duplicatedView as Element;
                                    var depEm = dependentView as Element;
                                    // Each setting is copied only when its flag was chosen in the
                                    // dialog and both views have the same runtime class.
                                    if (data.Crop && em.GetType().Name == depEm.GetType().Name)
                                    {
                                        (duplicatedView as View).CropBox = dependentView.CropBox;
                                    }
                                    if (data.DetailLevel && em.GetType().Name == depEm.GetType().Name)
                                    (duplicatedView as View).DetailLevel = dependentView.DetailLevel;
                                    
                                    if (data.Scale && em.GetType().Name == depEm.GetType().Name)
                                    {
                                        (duplicatedView as View).Scale = dependentView.Scale;
                                    }
                                    if (data.VisualStyle && em.GetType().Name == depEm.GetType().Name)
                                    {
                                        // Visual style is copied through the MODEL_GRAPHICS_STYLE
                                        // parameter, read from the dependent as text and written
                                        // to the new view.
                                        ParameterUtilsAc.SetParameterValue(duplicatedView, BuiltInParameter.MODEL_GRAPHICS_STYLE, ParameterUtilsAc.GetParameterValue(dependentView, BuiltInParameter.MODEL_GRAPHICS_STYLE).ToString());
                                    }
                                    if (data.ViewTemplate && em.GetType().Name == depEm.GetType().Name)
                                    {
                                        (duplicatedView as View).ViewTemplateId = dependentView.ViewTemplateId;
                                    }

                                    
                                    // Summary lists are kept without duplicates. Targets are shown
                                    // as "Name (ViewType)" and dependents by name only.
                                    if (!selectedView.Contains(primaryView.Name + " (" + primaryView.ViewType.ToString() + ")"))
                                    {
                                        selectedView.Add(primaryView.Name + " (" + primaryView.ViewType.ToString() + ")");
                                    }
                                    if (!selectedDependent.Contains(dependentView.Name))
                                    {
                                        selectedDependent.Add(dependentView.Name);
                                    }
                                }
                                else
                                {
                                    // A target that cannot take a dependent is logged with its
                                    // name and id, and the remaining pairs continue.
                                    Logger.WriteLine(string.Format(Ac.Mui.Localization.GetString("messageViewCanNotBeDuplicated"), primaryView.Name, primaryView.Id));
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            // Each entry becomes a new line starting with "   * ".
            foreach (var item in selectedView)
            {
                dV = dV + "\n   * " + item;
            }
            foreach (var item in selectedDependent)
            {
                dD = dD + "\n   * " + item;
            }
            // The summary is shown even when nothing was created, in which case both lists are
            // empty.
            MessageBox.Show("Dependent View(s): " + dD + "\n\nsuccessfully created on View(s): " + dV);

            // The host window is closed after the summary, so another batch requires showing the
            // control again.
            Window currentWindow = Window.GetWindow(this);
            if (currentWindow != null)
            {
                currentWindow.Close();
            }
        }

        private void dataGridSelectDependent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void dataGridSelectViews_Sorting(object sender, DataGridSortingEventArgs e)
        {

        }

    }
}
