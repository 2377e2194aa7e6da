/*
 * Drives a Revit dialog that inserts family types and model group types into the model according
 * to configurable insertion rules. ReadInsertFamiliesSymbols loads the available types into
 * DataTables and a category tree. BeforeExpand builds deeper tree levels on demand, and
 * AfterSelect filters the available table to the chosen node and shows a preview. Add1 moves the
 * filtered rows into the selected-components grid, giving each a rule choice and a rule parameter
 * set; Refresh, Remove, Insert2Model and Configure move rows back. The parameter grid handlers
 * keep dependent combo boxes in step and save edited parameter sets into _configurationChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.InsertElements.ByCategory;

namespace BrinoNo.Revit.Extentions.VB
{
    /// <summary>
    /// Members used here but not declared here, such as tvComponents, dtElements, dgElements, the
    /// grid fields, CloseForm, SelectedFamilySymbolsData and _showDataError, come from the base
    /// controller this class derives from.
    /// </summary>
    public class InsertElementsControler : BrinoNo.Revit.Extentions.InsertElements.InsertElements.InsertElementsControler
    {
        /// <summary>
        /// When true, RefreshNodes and ReadInsertFamiliesSymbols expand the whole category tree and
        /// select the first second-level node instead of waiting for the user.
        /// </summary>
        public bool ExpandAllNodes;
        internal bool AdjustView;
        /// <summary>
        /// Name passed to Transaction.Start when Insert2Model_new opens its own transaction for a
        /// modeless form.
        /// </summary>
        internal string TransactionGroupName = "Insert Elements";
        internal RulesConfiguration _rulesConfiguration;
        /// <summary>
        /// When false, Insert2Model_new moves every selected row back into the available pool after
        /// inserting; when true the selection stays for another run.
        /// </summary>
        internal bool LeaveSelectedComponents;
        private InsertElementsControl _mainControl;
        /// <summary>
        /// Stays Undefined until Add1 runs for the first time, which sets it to Configuration.
        /// </summary>
        private InsertType _insertType = InsertType.Undefined;
        /// <summary>
        /// Pool of every insertable family type and model group type. Its DefaultView row filter
        /// decides which rows Add1 moves, so other methods reset it to the always-false filter
        /// "1=2" when nothing should be picked.
        /// </summary>
        private DataTable _availableComponents;
        /// <summary>
        /// Distinct CategoryName, CategoryId, Family, Type rows in that column order; BeforeExpand
        /// uses the column indexes 2 and 3 to build the Family and Type tree levels, so the order
        /// must not change.
        /// </summary>
        private DataTable _availableComponentsGroupingFields;
        /// <summary>
        /// Rows the user has picked, bound to _dataGridViewSelectedComponents. Add1 relies on a
        /// newly moved row being the last grid row, so this table must not be sorted.
        /// </summary>
        private DataTable _selectedComponents;
        /// <summary>
        /// Categories shown as root nodes of the tree, with Id and Name columns.
        /// </summary>
        private DataTable _components;
        private UIApplication _uiApp;
        /// <summary>
        /// Created in ReadInsertFamiliesSymbols; supplies the rule types for the Rule column,
        /// checks related elements and performs the insertion.
        /// </summary>
        private ElementInserRules _inserRules;
        private Category _category;
        private System.Windows.Forms.PictureBox _pictureBox;
        private string _formProgressTitle;
        private BrinoNo.ElementExtentions.StorageClasses.InsertedElementData _insertedElementSet;
        private UserControlRuleParameters _ruleParametersData;
        /// <summary>
        /// Saved user edits to rule parameter sets. InitParameterSet prefers these over the
        /// defaults from _rulesConfiguration, and Configure uses them to detect an outdated
        /// configuration.
        /// </summary>
        private RulesConfigurationChanges _configurationChanges;
        /// <summary>
        /// Insertion mode of the controller; only the Configuration value is ever assigned in this
        /// class.
        /// </summary>
        internal enum InsertType
        {
            Undefined = 0,
            Configuration = 2
        }
        /// <summary>
        /// Read-only view of _insertType for callers outside the class.
        /// </summary>
        internal InsertType ControlerInsertType
        {
            get
            {
                return _insertType;
            }
        }

        /// <summary>
        /// Category the insertion works on; Add1 passes its id to RulesConfiguration.SetDefault for
        /// every row, so it must be set before Add1 runs.
        /// </summary>
        public Category Category
        {
            get
            {
                return _category;
            }

            set
            {
                _category = value;
            }
        }

        /// <summary>
        /// Performs the same wiring as Init: it stores the UI references, loads the rules
        /// configuration and hooks the grid events. The ref parameters are only read, never
        /// reassigned.
        /// </summary>
        public void New_130202(UIApplication uiApp, ref InsertElementsControl mainControl, ref Button btRemovePlus, ref Category category, ref Label lbInsertedElements, ref Label labelElementsInserted, ref System.Windows.Forms.DataGridView dgElements, ref PictureBox pictureBox, string libraryLocation)
        {
            _mainControl = mainControl;
            _uiApp = uiApp;
            _category = category;
            _pictureBox = pictureBox;
            // The rules configuration must be loaded before SetControls attaches handlers that
            // read it.
            InitRulesConfiguration(libraryLocation);
            tvComponents = _mainControl.tvComponents;
            _dataGridViewSelectedComponents = _mainControl.dataGridViewSelectedComponents;
            _dataGridViewRules = _mainControl.dataGridViewRules;
            _ruleParametersData = _mainControl.userControlRuleParametersData;
            _dataGridViewParameters = _mainControl.userControlRuleParametersData.dgData;
            this.btRemovePlus = btRemovePlus;
            _formProgressTitle = _formProgressTitle;
            this.lbInsertedElements = lbInsertedElements;
            this.labelElementsInserted = labelElementsInserted;
            this.dgElements = dgElements;
            // The element grid must already be bound to a DataTable; Add1 reads its first row's
            // ElementObject as the host element for rule defaults.
            dtElements = (DataTable)dgElements.DataSource;
            // Loads previously saved parameter-set edits so InitParameterSet can apply them.
            _configurationChanges = RulesConfigurationChanges.Deserialize();
            // Attaches the parameter and rule grid handlers; each call adds another set of
            // subscriptions.
            SetControls();
            Rules_HeaderText = Ac.Mui.Localization.GetString("labelRules");
        }

        /// <summary>
        /// Binds the controller to the dialog: copies the grids and labels from mainControl into
        /// fields, loads the rules configuration from libraryLocation and saved changes, and
        /// attaches event handlers. Call it before ReadInsertFamiliesSymbols.
        /// </summary>
        internal void Init(UIApplication uiApp, ref InsertElementsControl mainControl, ref Button btRemovePlus, ref Category category, ref Label lbInsertedElements, ref Label labelElementsInserted, ref System.Windows.Forms.DataGridView dgElements, ref PictureBox pictureBox, string libraryLocation)
        {
            _mainControl = mainControl;
            _uiApp = uiApp;
            _category = category;
            _pictureBox = pictureBox;
            InitRulesConfiguration(libraryLocation);
            tvComponents = _mainControl.tvComponents;
            _dataGridViewSelectedComponents = _mainControl.dataGridViewSelectedComponents;
            _dataGridViewRules = _mainControl.dataGridViewRules;
            _ruleParametersData = _mainControl.userControlRuleParametersData;
            _dataGridViewParameters = _mainControl.userControlRuleParametersData.dgData;
            this.btRemovePlus = btRemovePlus;
            _formProgressTitle = _formProgressTitle;
            this.lbInsertedElements = lbInsertedElements;
            this.labelElementsInserted = labelElementsInserted;
            this.dgElements = dgElements;
            dtElements = (DataTable)dgElements.DataSource;
            _configurationChanges = RulesConfigurationChanges.Deserialize();
            SetControls();
            Rules_HeaderText = Ac.Mui.Localization.GetString("labelRules");
        }

        /// <summary>
        /// Rebuilds _rulesConfiguration from the library location; Configure calls it again after
        /// the user edits the rules so later lookups see the new items.
        /// </summary>
        internal void InitRulesConfiguration(string libraryLocation)
        {
            _rulesConfiguration = RulesConfiguration.init(_uiApp, libraryLocation, null);
        }

        /// <summary>
        /// Rebuilds the root level of the tree from _components in its DefaultView order, which
        /// ReadInsertFamiliesSymbols sets to sort by Name.
        /// </summary>
        public void RefreshNodes()
        {
            tvComponents.Nodes.Clear();
            foreach (DataRowView item in _components.DefaultView)
            {
                var tvNode = tvComponents.Nodes.Add(Conversions.ToString(item.Row["Name"]));
                // The root filter limits the grouping table to one category, for example
                // "CategoryId=-2000095" for the model group entry.
                object commandValue = "CategoryId=" + item.Row["Id"].ToString();
                var nodeCommands = new TreeViewNodeCommands(TreeViewNodeCommandType.Filter, ref commandValue);
                // Column index 2 of _availableComponentsGroupingFields is Family, so expanding a
                // root node lists the family names of that category.
                commandValue = 2;
                nodeCommands.AddCommand(TreeViewNodeCommandType.GetChildFields, ref commandValue);
                tvNode.Tag = nodeCommands;
                // Placeholder child so the TreeView shows an expand glyph; BeforeExpand clears it
                // and adds the real children.
                var cNode = tvNode.Nodes.Add("*****");
            }

            try
            {
                // Tree expansion and selection failures are swallowed so a partly built tree still
                // appears.
                if (ExpandAllNodes)
                {
                    tvComponents.ExpandAll();
                    if (tvComponents.Nodes.Count > 0)
                        if (tvComponents.Nodes[0].Nodes.Count > 0)
                            tvComponents.SelectedNode = tvComponents.Nodes[0].Nodes[0];
                }
            }
            catch (Exception ex)     
            {
            }
        }

        /// <summary>
        /// Builds the whole data model of the dialog: the available table, the category list, the
        /// grouping table, the tree and the selected-components grid with its Rule combo column.
        /// Call it once after Init and before any tree or Add1 interaction.
        /// </summary>
        public void ReadInsertFamiliesSymbols()
        {
            int CategoryGroupId = -2000095; // OST_IOSModelGroups
            string CategoryGrpupName = Ac.Mui.Localization.GetString("labelGroups");
            string FamilyGroupName = Ac.Mui.Localization.GetString("labelModel");
            // Family types come from MyBid.GetFamilies; when SelectedFamilySymbolsData is set it
            // restricts or defines the list.
            _availableComponents = MyBid.GetFamilies(_uiApp, SelectedFamilySymbolsData);
            var types = new HashSet<Autodesk.Revit.DB.Element>();
            // Model group types are added only when no SelectedFamilySymbolsData is given;
            // otherwise types stays empty and the loop below adds nothing.
            if (SelectedFamilySymbolsData == null)
                types = BrinoNo.ElementUtils.CollectorUtils.GetElementsByTypeAndCategory(_uiApp.ActiveUIDocument.Document, typeof(GroupType), BuiltInCategory.OST_IOSModelGroups);
            // Each group type becomes a row with the fixed family label and the model groups
            // category id, so groups show as their own category in the tree.
            foreach (Element elem in types)
            {
                var groupType = (GroupType)elem;
                DataRow newRow;
                newRow = _availableComponents.NewRow();
                newRow["Id"] = groupType.Id.IntegerValue;
                newRow["Family"] = FamilyGroupName;
                newRow["Type"] = groupType.Name;
                newRow["CategoryId"] = CategoryGroupId;
                newRow["CategoryName"] = CategoryGrpupName;
                _availableComponents.Rows.Add(newRow);
            }

            // The third argument differs between the two branches; with SelectedFamilySymbolsData
            // the categories named by its items are then added explicitly.
            if (SelectedFamilySymbolsData == null)
                _components = MyCategories.GetCategories4ElementInsert(_uiApp.ActiveUIDocument.Document, false, false);
            else
            {
                _components = MyCategories.GetCategories4ElementInsert(_uiApp.ActiveUIDocument.Document, false, true);
                Categories categories = _uiApp.ActiveUIDocument.Document.Settings.Categories;
                // Items whose category name is not found in the document raise an exception inside
                // the try and are skipped.
                foreach (BrinoNo.Revit.Extentions.Common.StorageClasses.FamilySymbolsDataItem item in SelectedFamilySymbolsData.Items)
                {
                    try
                    {
                        Category category = categories[item.Category];
                        _components.Rows.Add(new object[] { category.Id.IntegerValue, category.Name });
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

            // The groups category row is always added; the pruning loop below removes it again
            // when no group types were found.
            _components.Rows.Add(new object[] { CategoryGroupId, CategoryGrpupName });
            // Rows whose Id is -2005301 are deleted from the category list.
            DataView dataView = new DataView(_components, "Id=-2005301", "", DataViewRowState.CurrentRows);
            foreach (DataRowView dr in dataView)
                dr.Delete();
            // Accepting changes turns every row, including those just added, into an unchanged
            // row, so Delete in the next loop only marks rows instead of removing them from the
            // collection being enumerated.
            _components.AcceptChanges();
            _components.DefaultView.Sort = "Name";
            var dv = _availableComponents.DefaultView;
            // Drops categories that have no available component, for example a category row whose
            // id matches no CategoryId in _availableComponents gets deleted, so the tree never
            // shows an empty category.
            foreach (DataRow dr in _components.Rows)
            {
                dv.RowFilter = "CategoryId=" + dr["Id"].ToString();
                if (dv.Count == 0)
                    dr.Delete();
            }

            _components.AcceptChanges();
            // ToTable with distinct set collapses duplicates of CategoryName, CategoryId, Family
            // and Type, giving one row per type for the tree levels.
            DataView dataView2 = new DataView(_availableComponents, "", "CategoryName, Family, Type", DataViewRowState.CurrentRows);
            _availableComponentsGroupingFields = dataView2.ToTable(true, new[] { "CategoryName", "CategoryId", "Family", "Type" });
            // The tree is built before the filter below hides every row, because RefreshNodes
            // reads _components, not the available view.
            RefreshNodes();
            // The always-false filter hides every available row, so Add1 moves nothing until
            // AfterSelect sets a leaf node's filter.
            _availableComponents.DefaultView.RowFilter = "1=2";
            // Clone copies the schema only, so the selected table starts empty but keeps the same
            // columns for MoveDataRow.
            _selectedComponents = _availableComponents.Clone();
            _selectedComponents.TableName = "SelectedComponets";
            // The rule types loaded here feed the shared Rule combo column; Add1 later gives each
            // cell its own list.
            _inserRules = ElementInserRules.init(_uiApp, this);
            var rulesTypes = _inserRules.GetElementInserRulesTypes();
            _selectedComponents.Columns.Add("Rule", typeof(int));
            _dataGridViewSelectedComponents.DataSource = _selectedComponents;
            _dataGridViewSelectedComponents.Columns.Remove("Rule");
            var rulesGridViewComboBoxColumn = new DataGridViewComboBoxColumn();
            rulesGridViewComboBoxColumn.Name = "Rule";
            rulesGridViewComboBoxColumn.HeaderText = "Rule";
            rulesGridViewComboBoxColumn.DataPropertyName = "Rule";
            rulesGridViewComboBoxColumn.DataSource = rulesTypes;
            rulesGridViewComboBoxColumn.DisplayMember = "Name";
            rulesGridViewComboBoxColumn.ValueMember = "Id";
            _dataGridViewSelectedComponents.Columns.Add(rulesGridViewComboBoxColumn);
            // RuleParameters holds the display string and RuleParametersObject the parameter set;
            // both are also added to _availableComponents so MoveDataRow can move rows either way
            // with matching columns.
            _selectedComponents.Columns.Add("RuleParameters");
            _selectedComponents.Columns.Add("RuleParametersObject", typeof(BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet));
            _availableComponents.Columns.Add("Rule", typeof(int));
            _availableComponents.Columns.Add("RuleParameters");
            _availableComponents.Columns.Add("RuleParametersObject", typeof(BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet));
            // Hides the id, category and rule columns; Rule is hidden even though it is made
            // editable and sized below.
            _dataGridViewSelectedComponents.Columns["Id"].Visible = false;
            _dataGridViewSelectedComponents.Columns["CategoryId"].Visible = false;
            _dataGridViewSelectedComponents.Columns["CategoryName"].Visible = false;
            _dataGridViewSelectedComponents.Columns["RuleParametersObject"].Visible = false;
            _dataGridViewSelectedComponents.Columns["Rule"].Visible = false;
            _dataGridViewSelectedComponents.Columns["RuleParameters"].Visible = false;
            // Every column is made read-only and unsortable first, then Rule alone is made
            // editable; sorting stays off because Add1 addresses new rows by their last index.
            _dataGridViewSelectedComponents.SelectionMode = DataGridViewSelectionMode.CellSelect;
            _dataGridViewSelectedComponents.ReadOnly = false;
            foreach (DataGridViewColumn column in _dataGridViewSelectedComponents.Columns)
            {
                column.ReadOnly = true;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            _dataGridViewSelectedComponents.Columns["Rule"].ReadOnly = false;
            _dataGridViewSelectedComponents.Columns["Rule"].Width = 400;
            _dataGridViewSelectedComponents.Columns["RuleParameters"].Width = 200;
            // Header localization is wrapped because TypeMark or HostType columns may be absent
            // from the family table, which makes the indexer throw.
            try
            {
                _dataGridViewSelectedComponents.Columns["Family"].HeaderText = Ac.Mui.Localization.GetString("globalCaptionFamily");
                _dataGridViewSelectedComponents.Columns["Type"].HeaderText = Ac.Mui.Localization.GetString("globalCaptionType");
                _dataGridViewSelectedComponents.Columns["TypeMark"].HeaderText = Ac.Mui.Localization.GetString("globalCaptionTypeMark");
                _dataGridViewSelectedComponents.Columns["HostType"].HeaderText = Ac.Mui.Localization.GetString("globalCaptionHostType");
                _dataGridViewSelectedComponents.Columns["Rule"].HeaderText = Ac.Mui.Localization.GetString("labelRules");
                _dataGridViewSelectedComponents.Columns["RuleParameters"].HeaderText = Ac.Mui.Localization.GetString("labelRuleParameters");
            }

            catch (Exception ex)
            {
            }

            try
            {
                // With ExpandAllNodes the first root node is expanded and each of its children is
                // expanded and selected in turn, which runs AfterSelect's preview and filter for
                // each.
                if (ExpandAllNodes)
                {
                    var oTreeNode = tvComponents.Nodes[0];
                    BeforeExpand(ref oTreeNode);
                    tvComponents.Nodes[0] = oTreeNode;
                    foreach (TreeNode node in tvComponents.Nodes[0].Nodes)
                    {
                        oTreeNode = node;
                        BeforeExpand(ref oTreeNode);
                        AfterSelect(oTreeNode);
                    }

                    tvComponents.ExpandAll();
                    if (tvComponents.Nodes.Count > 0)
                        if (tvComponents.Nodes[0].Nodes.Count > 0)
                        {
                            tvComponents.SelectedNode = tvComponents.Nodes[0].Nodes[0];
                            AfterSelect(tvComponents.Nodes[0].Nodes[0]);
                        }
                }
            }
            catch (Exception ex)     
            {
            }
        }

        /// <summary>
        /// Expands a node lazily from its TreeViewNodeCommands tag: a Filter command narrows the
        /// grouping table and a GetChildFields command names the column whose distinct values
        /// become child nodes. Nodes without such a tag are left unchanged.
        /// </summary>
        public void BeforeExpand(ref TreeNode oTreeNode)
        {
            if (oTreeNode.Tag == null)
            {
            }
            else
            {
                if (oTreeNode.Tag is TreeViewNodeCommands)
                {
                    TreeViewNodeCommands tvnC = (TreeViewNodeCommands)oTreeNode.Tag;
                    if (tvnC.Commands != null)
                    {
                        // A node with no Filter command uses an empty filter, which matches every
                        // grouping row.
                        string strFilter = "";
                        TreeViewNodeCommand tvnCFilter = tvnC.GetCommand(TreeViewNodeCommandType.Filter);
                        if (tvnCFilter != null)
                            strFilter = Conversions.ToString(tvnCFilter.Value);
                        TreeViewNodeCommand tvnC_GetChildFields = tvnC.GetCommand(TreeViewNodeCommandType.GetChildFields);
                        // Children are built only while GetChildFields is present; it is removed
                        // at the end, so a second expansion keeps the existing children.
                        if (tvnC_GetChildFields != null)
                        {
                            // The view holds only the grouping rows under this node, and ToTable
                            // gives one row per distinct value of the child column.
                            var dataView = new DataView(_availableComponentsGroupingFields, strFilter, "", DataViewRowState.CurrentRows);
                            oTreeNode.Nodes.Clear();
                            int colIndex = Conversions.ToInteger(tvnC_GetChildFields.Value);
                            var columnName = _availableComponentsGroupingFields.Columns[colIndex].ColumnName;
                            DataTable dt = dataView.ToTable(true, columnName);
                            foreach (DataRow dr in dt.Rows)
                            {
                                // GetString4RowFilter builds the column test for one value; it is
                                // set on the view here and also appended to the child's filter.
                                string newFilterRow = MyDataSet.GetString4RowFilter(columnName, dr[columnName]);
                                dataView.RowFilter = newFilterRow;
                                string strValue;
                                // DBNull values become a child node labelled <Empty>.
                                if (dr[columnName] is DBNull)
                                    strValue = "<Empty>";
                                else
                                {
                                    strValue = Conversions.ToString(dr[columnName]);
                                }

                                // Child filters accumulate parent filters: a family node under
                                // root "CategoryId=5" gets "CategoryId=5 AND " plus its family
                                // test, and a type node below adds its own type test.
                                string newFilter = strFilter;
                                if (newFilter != "")
                                    newFilter += " AND ";
                                newFilter += newFilterRow;
                                var chNode = oTreeNode.Nodes.Add(strValue);
                                object myObj = newFilter;
                                TreeViewNodeCommands tvnCNewNode = new TreeViewNodeCommands(TreeViewNodeCommandType.Filter, ref myObj);
                                newFilter = Conversions.ToString(myObj);
                                // With four grouping columns, a Family child (index 2) gets
                                // GetChildFields 3 and a placeholder, while a Type child (index 3)
                                // is a leaf marked ShowChildFieldsData.
                                if (colIndex < _availableComponentsGroupingFields.Columns.Count - 1)
                                {
                                    myObj = colIndex + 1;
                                    tvnCNewNode.AddCommand(TreeViewNodeCommandType.GetChildFields, ref myObj);
                                    var cNode = chNode.Nodes.Add("*****");
                                }
                                else
                                {
                                    myObj = true;
                                    tvnCNewNode.AddCommand(TreeViewNodeCommandType.ShowChildFieldsData, ref myObj);
                                }

                                chNode.Tag = (object)tvnCNewNode;
                            }

                            // Removing the command marks the node as expanded.
                            tvnC.RemoveCommand(tvnC_GetChildFields);
                            oTreeNode.ExpandAll();
                        }
                    }
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Updates the preview image and the available view for the selected node. For non-leaf
        /// nodes the filter is used only to find a preview and is reset to "1=2"; for leaf nodes
        /// the node's filter stays on the available view, so Add1 moves exactly that node's types.
        /// </summary>
        public void AfterSelect(TreeNode oTreeNode)
        {
            _pictureBox.Image = null;
            if (oTreeNode.Tag == null)
            {
            }
            else if (oTreeNode.Tag is TreeViewNodeCommands)
            {
                TreeViewNodeCommands tvnC = (TreeViewNodeCommands)oTreeNode.Tag;
                if (tvnC.Commands != null)
                {
                    TreeViewNodeCommand tvnC_Child = tvnC.GetCommand(TreeViewNodeCommandType.ShowChildFieldsData);
                    if (tvnC_Child == null)
                    {
                        // The view is emptied before the preview lookup so the button state
                        // reflects that nothing can be added from a non-leaf node.
                        _availableComponents.DefaultView.RowFilter = "1=2";
                        SetButtonsEnabled();
                        foreach (var item in tvnC.Commands)
                        {
                            TreeViewNodeCommand tvnC_item = item;
                            if (tvnC_item.Type == TreeViewNodeCommandType.Filter)
                            {
                                _availableComponents.DefaultView.RowFilter = Conversions.ToString(tvnC_item.Value);
                                try
                                {
                                    if (_availableComponents.DefaultView.Count > 0)
                                    {
                                        DataRowView dataRowView = _availableComponents.DefaultView[0];
                                        // GetElement is called by late binding with its id
                                        // argument marked for copy-back, so a value written back
                                        // by a ByRef parameter lands in the row's ID cell.
                                        object[] getElementArgs = new object[] { _uiApp.ActiveUIDocument.Document, dataRowView["ID"] };
                                        bool[] copyBack = new bool[] { false, true };
                                        var element = (Autodesk.Revit.DB.FamilySymbol)NewLateBinding.LateGet(null, typeof(BrinoNo.ElementUtils.CollectorUtils), "GetElement", getElementArgs, null, null, copyBack);
                                        if (copyBack[1])
                                            dataRowView["ID"] = getElementArgs[1];
                                        // The first matching type provides a 128 by 128 preview; a
                                        // group type fails the FamilySymbol cast and leaves no
                                        // image.
                                        Bitmap bitmap = element.GetPreviewImage(new Size(128, 128));
                                        _pictureBox.Image = (Image)bitmap;
                                    }
                                }

                                catch (Exception ex)     
                                {
                                }
                            }
                        }

                        // Returning here skips the SetButtonsEnabled call at the end; it already
                        // ran above with the empty view.
                        _availableComponents.DefaultView.RowFilter = "1=2";
                        return;
                    }

                    else
                    {
                        // For a leaf node the Filter command stays applied after the preview,
                        // keeping the view on that node's rows.
                        foreach (var item in tvnC.Commands)
                        {
                            TreeViewNodeCommand tvnC_item = item;
                            if (tvnC_item.Type == TreeViewNodeCommandType.Filter)
                            {
                                _availableComponents.DefaultView.RowFilter = Conversions.ToString(tvnC_item.Value);
                                try
                                {
                                    if (_availableComponents.DefaultView.Count > 0)
                                    {
                                        DataRowView dataRowView = _availableComponents.DefaultView[0];
                                        object[] getElementArgs = new object[] { _uiApp.ActiveUIDocument.Document, dataRowView["ID"] };
                                        bool[] copyBack = new bool[] { false, true };
                                        var element = (Autodesk.Revit.DB.FamilySymbol)NewLateBinding.LateGet(null, typeof(BrinoNo.ElementUtils.CollectorUtils), "GetElement", getElementArgs, null, null, copyBack);
                                        if (copyBack[1])
                                            dataRowView["ID"] = getElementArgs[1];
                                        Bitmap bitmap = element.GetPreviewImage(new Size(128, 128));
                                        _pictureBox.Image = (Image)bitmap;
                                    }
                                }

                                catch (Exception ex)     
                                {
                                }
                            }
                        }
                    }
                }
            }
            else
            {
            }

            SetButtonsEnabled();
        }

        /// <summary>
        /// Returns whether the plan view's area scheme is a gross building scheme; views without an
        /// area scheme throw and yield false.
        /// </summary>
        internal static bool IsGrossBuilding(ViewPlan viewPlan)
        {
            try
            {
                return viewPlan.AreaScheme.IsGrossBuildingArea;
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Only clears _showDataError when it is set; Add1 and CellValueChanged set it again.
        /// </summary>
        public void ShowDataError()
        {
            if (_showDataError)
                _showDataError = false;
        }

        /// <summary>
        /// Moves every row of the available view into the selected table and gives it a rule list,
        /// a default rule and a parameter set. Call it only after a leaf node's filter has been
        /// applied, since an empty view adds nothing.
        /// </summary>
        public void Add1()
        {
            _insertType = InsertType.Configuration;
            _showDataError = true;
            // Rule ids become Guids on first use; the available table drops and re-adds the
            // column, which clears any integer rule values stored there.
            if (_availableComponents.Columns["Rule"].DataType == typeof(Guid))
            {
            }
            else
            {
                _availableComponents.Columns.Remove("Rule");
                _availableComponents.Columns.Add("Rule", typeof(Guid));
                _availableComponents.AcceptChanges();
            }

            if (_selectedComponents.Columns["Rule"].DataType == typeof(Guid))
            {
            }
            else
            {
                _selectedComponents.Columns["Rule"].DataType = typeof(Guid);
            }

            // Each row is handled in its own try, so a failure on one row leaves it in the
            // available table and the loop moves on.
            foreach (DataRowView item in _availableComponents.DefaultView)
            {
                try
                {
                    var dataRow = item.Row;
                    var hostType = InsertElements.ByCategory.RulesConfiguration.HostType.General;
                    // Per-row rule choices with Guid Id, display Name and the configuration item;
                    // SetDefault fills it and it becomes the data source of this row's Rule cell.
                    var tb = new DataTable("ElementInserRulesTypes");
                    tb.Columns.Add("Id", typeof(Guid));
                    tb.Columns.Add("Name");
                    tb.Columns.Add("RulesConfigurationItem", typeof(InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem));
                    // A Rule value already in the row, for example from an earlier selection, is
                    // kept and reselected below instead of the first rule.
                    var ruleUID = Guid.Empty;
                    if (dataRow["Rule"] is DBNull)
                    {
                    }
                    else
                    {
                        ruleUID = (Guid)dataRow["Rule"];
                    }

                    // Positive ids are element ids; other ids reach SetDefault with no element.
                    if (Conversions.ToInteger(dataRow["Id"]) > 0)
                    {
                        object[] getElementArgs = new object[] { _uiApp.ActiveUIDocument.Document, dataRow["Id"] };
                        bool[] copyBack = new bool[] { false, true };
                        var element = (Autodesk.Revit.DB.Element)NewLateBinding.LateGet(null, typeof(BrinoNo.ElementUtils.CollectorUtils), "GetElement", getElementArgs, null, null, copyBack);
                        if (copyBack[1])
                            dataRow["Id"] = getElementArgs[1];
                        if (element is Autodesk.Revit.DB.FamilySymbol)
                        {
                            var familySymbol = (Autodesk.Revit.DB.FamilySymbol)element;
                            if (familySymbol.Family != null)
                            {
                                // Host type is derived from the family so SetDefault can offer
                                // only rules that fit how the family is placed.
                                hostType = FamilyInstanceHost.GetFamilyHostType(_uiApp.ActiveUIDocument.Document, familySymbol);
                                if (dtElements != null)
                                    if (dtElements.Rows.Count > 0)
                                    {
                                        // The first row of the element grid is used as the host
                                        // element for the defaults of every added type.
                                        var elemHost = (Autodesk.Revit.DB.Element)dtElements.Rows[0]["ElementObject"];

                                        // When the element grid is empty, SetDefault is skipped
                                        // for family types, tb stays empty and the Rule cell gets
                                        // no default value.
                                        _rulesConfiguration.SetDefault(_category.Id.IntegerValue, (int)hostType, dataRow, hostType, ref tb, _category, elemHost, dgElements, SelectedFamilySymbolsData);
                                        if (tb.Rows.Count == 0)
                                        {
                                            // No rule fits this type, so Add1 stops at once; this
                                            // row and any later rows stay in the available table.
                                            UtilitiesVB.ShowMessage("labeNoRules");
                                            return;
                                        }
                                    }
                            }
                        }
                        else if (element is Autodesk.Revit.DB.GroupType)
                            _rulesConfiguration.SetDefault(_category.Id.IntegerValue, (int)hostType, dataRow, hostType, ref tb, _category, element, dgElements, null);
                    }
                    else
                    {
                        // Non-positive ids are passed with no element and no family data.
                        _rulesConfiguration.SetDefault(_category.Id.IntegerValue, (int)hostType, dataRow, hostType, ref tb, _category, null, dgElements, null);
                    }

                    // After the move the new row is the last row of both the table and the grid,
                    // which is why the cells below are addressed by Rows.Count - 1.
                    MyDataSet.MoveDataRow(ref dataRow, ref _selectedComponents);
                    var DgvComBoCell = (DataGridViewComboBoxCell)_dataGridViewSelectedComponents.Rows[_selectedComponents.Rows.Count - 1].Cells["Rule"];
                    DgvComBoCell.DataSource = tb;
                    DgvComBoCell.DisplayMember = "Name";
                    DgvComBoCell.ValueMember = "Id";
                    try
                    {
                        // Without a stored rule the first rule in tb becomes the default; if tb is
                        // empty that indexer throws and the cell is left blank.
                        if (ruleUID == Guid.Empty)
                            _dataGridViewSelectedComponents.Rows[_selectedComponents.Rows.Count - 1].Cells["Rule"].Value = tb.Rows[0]["Id"];
                        else
                        {
                            _dataGridViewSelectedComponents.Rows[_selectedComponents.Rows.Count - 1].Cells["Rule"].Value = ruleUID;
                        }
                    }
                    catch (Exception ex)     
                    {
                    }

                    RulesConfiguration.RulesConfigurationItem item2 = null;
                    // GetParameterSet reads the rule chosen in the Rule cell and returns its
                    // configuration item through item2.
                    BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet oParameterSet = _rulesConfiguration.GetParameterSet(_dataGridViewSelectedComponents.Rows[_selectedComponents.Rows.Count - 1].Cells["Rule"], ref item2);
                    int familySymbolId = Conversions.ToInteger(_dataGridViewSelectedComponents.Rows[_selectedComponents.Rows.Count - 1].Cells["ID"].Value);
                    // Extra parameters are added only when the global ShowAdditionalParameters
                    // switch is on.
                    if (GlobalConstantsIE.ShowAdditionalParameters)
                        RefreshInsertRules(item2, familySymbolId, ref oParameterSet, _uiApp.ActiveUIDocument.Document);
                    // The object column keeps the set for insertion and the string column shows
                    // its summary.
                    _dataGridViewSelectedComponents.Rows[_selectedComponents.Rows.Count - 1].Cells["RuleParametersObject"].Value = oParameterSet;
                    _dataGridViewSelectedComponents.Rows[_selectedComponents.Rows.Count - 1].Cells["RuleParameters"].Value = oParameterSet.ToString();
                    // Related elements are checked after each added row, with the whole selected
                    // table.
                    _inserRules.CheckRelatedElements(_selectedComponents, ref dgElements, _uiApp);
                    try
                    {
                        _dataGridViewSelectedComponents.CurrentCell = _dataGridViewSelectedComponents.Rows[_dataGridViewSelectedComponents.Rows.Count - 1].Cells["Family"];
                    }
                    catch (Exception ex)     
                    {
                    }

                    // Moving the current cell to the new row and raising selection change loads
                    // that row's rules into the rules grid.
                    SelectedComponents_SelectionChanged();
                }

                catch (Exception ex)     
                {
                }
            }

            try
            {
                SetButtonsEnabled();
            }

            catch (Exception ex)     
            {
            }
        }

        /// <summary>
        /// Rebuilds every selected row from scratch: all rows go back to the available table, then
        /// Add1 runs once per saved ID with the available view filtered to that ID, so rules and
        /// parameter sets are recomputed.
        /// </summary>
        public void Refresh()
        {
            try
            {
                Dictionary<int, DataGridViewRow> toBeDeletedRows = new Dictionary<int, DataGridViewRow>();
                List<int> ids = new List<int>();
                // Rows are keyed by grid index so each row is moved once, and the IDs are captured
                // before moving because moved rows leave the grid.
                foreach (DataGridViewRow item in _dataGridViewSelectedComponents.Rows)
                {
                    if (!toBeDeletedRows.Keys.Contains(item.Index))
                    {
                        var row = _dataGridViewSelectedComponents.Rows[item.Index];
                        toBeDeletedRows.Add(item.Index, row);
                        ids.Add(Conversions.ToInteger(row.Cells["ID"].Value));
                    }
                }

                foreach (DataGridViewRow item in toBeDeletedRows.Values)
                {
                    var rowView = (DataRowView)item.DataBoundItem;
                    var row = rowView.Row;
                    MyDataSet.MoveDataRow(ref row, ref _availableComponents);
                }

                // The view filter "ID = n" selects the rows with that id for Add1; a type that no
                // longer gets a rule stays in the available table.
                foreach (int id in ids)
                {
                    _availableComponents.DefaultView.RowFilter = "ID = " + id.ToString();
                    Add1();
                }
            }

            catch (Exception ex)     
            {
            }

            SetButtonsEnabled();
        }

        /// <summary>
        /// Moves selected rows back to the available table; with removeAll every grid row,
        /// otherwise each row that has at least one selected cell.
        /// </summary>
        public void Remove(bool removeAll = false)
        {
            try
            {
                Dictionary<int, DataGridViewRow> toBeDeletedRows = new Dictionary<int, DataGridViewRow>();
                if (removeAll)
                {
                    foreach (DataGridViewRow item in _dataGridViewSelectedComponents.Rows)
                    {
                        toBeDeletedRows.Add(item.Index, item);
                    }
                }

                else
                {
                    // Several selected cells in the same row map to one row index, so the
                    // dictionary makes sure a row is moved only once.
                    foreach (DataGridViewCell item in _dataGridViewSelectedComponents.SelectedCells)
                    {
                        if (!toBeDeletedRows.Keys.Contains(item.RowIndex))
                        {
                            var row = _dataGridViewSelectedComponents.Rows[item.RowIndex];
                            toBeDeletedRows.Add(item.RowIndex, row);
                        }
                    }
                }

                // Rows are collected first and moved afterwards, since moving a row changes the
                // grid's row collection.
                foreach (DataGridViewRow item in toBeDeletedRows.Values)
                {
                    var rowView = (DataRowView)item.DataBoundItem;
                    var row = rowView.Row;
                    MyDataSet.MoveDataRow(ref row, ref _availableComponents);
                }

                SetButtonsEnabled();
            }

            catch (Exception ex)     
            {
            }
        }

        /// <summary>
        /// Rebuilds the parameter set of a row when its Rule cell gets a new Guid value; other
        /// columns and header clicks with a negative row only refresh the buttons.
        /// </summary>
        public void CellValueChanged(int ColumnIndex, int RowIndex)
        {
            try
            {
                _showDataError = true;
                if ((_dataGridViewSelectedComponents.Columns[ColumnIndex].Name ?? "") == "Rule")
                {
                    if (RowIndex >= 0)
                    {
                        // Values that are not Guids, such as a blank cell, keep the current
                        // parameter set.
                        if (_dataGridViewSelectedComponents.Rows[RowIndex].Cells[ColumnIndex].Value is Guid)
                        {
                            Common.Serializations.RuleParameters.RuleParameterSet oParameterSet = null;
                            InitParameterSet(ref oParameterSet, ColumnIndex, RowIndex);
                            _dataGridViewSelectedComponents.Rows[RowIndex].Cells["RuleParametersObject"].Value = oParameterSet;
                            _dataGridViewSelectedComponents.Rows[RowIndex].Cells["RuleParameters"].Value = oParameterSet.ToString();
                        }
                    }
                }

                SetButtonsEnabled();
            }

            catch (Exception ex)     
            {
            }
        }

        /// <summary>
        /// Runs the insertion through TaskExecutor; the ref parameter is copied into a local
        /// because a lambda cannot capture a ref parameter.
        /// </summary>
        public void Insert2Model(ref System.Windows.Forms.DataGridView Elements)
        {
            var elements = Elements;
            BrinoNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() => Insert2Model_new(ref elements), "");
        }

        /// <summary>
        /// Inserts all selected components into the model, moves them back to the available table
        /// unless LeaveSelectedComponents is set, shows the inserted count and commits. For a
        /// modeless form the method opens and commits its own transaction and rolls it back on
        /// failure.
        /// </summary>
        public void Insert2Model_new(ref System.Windows.Forms.DataGridView Elements)
        {
            Autodesk.Revit.DB.Transaction transaction = null;
            lbInsertedElements.Text = "0";
            try
            {
                try
                {
                    // A modal form runs inside Revit's own command context, so the transaction is
                    // started here only for modeless use.
                    _inserRules.Modless = !_dataGridViewSelectedComponents.FindForm().Modal;
                    if (_inserRules.Modless)
                    {
                        transaction = new Autodesk.Revit.DB.Transaction(_uiApp.ActiveUIDocument.Document);
                        transaction.Start(TransactionGroupName);
                    }
                }

                catch (Exception ex)     
                {
                }

                // An empty selection rolls back the just-started transaction and returns before
                // the progress window is shown.
                if (_selectedComponents.Rows.Count == 0)
                {
                    UtilitiesVB.ShowMessage("messageNoElementsSelected");
                    if (transaction?.GetStatus() == TransactionStatus.Started)
                        transaction.RollBack();
                    return;
                }

                UtilitiesVB.ShowProgress("messgeUpdatingProject");
                // **** Inserting elements ********************************************
                if (_inserRules != null)
                {
                    // External element selections stored in the AppDomain replace the element
                    // grid's data before the rules run.
                    CheckExternalData(ref Elements);
                    _insertedElementSet = _inserRules.InsetElements_new(_dataGridViewSelectedComponents, ref Elements, _uiApp);
                }

                // Rows are moved from the last index down to 0, so removing a row never shifts the
                // index of a row still to be moved; with three rows the order is 2, 1, 0.
                int bottomBoundary = _selectedComponents.Rows.Count - 1;
                if (LeaveSelectedComponents == false)
                {
                    for (int i = bottomBoundary, loopTo = 0; i >= loopTo; i -= 1)
                    {
                        var element = _selectedComponents.Rows[i];
                        MyDataSet.MoveDataRow(ref element, ref _availableComponents);
                    }
                }

                SetButtonsEnabled();
                lbInsertedElements.Text = "0";
                // The count is the number of items in the returned inserted-element set; a null
                // set leaves the label at 0.
                try
                {
                    if (_insertedElementSet != null)
                        lbInsertedElements.Text = _insertedElementSet.Items.Count.ToString();
                }

                catch (Exception ex)     
                {
                }

                // **** Committing the transaction ************************************
                if (transaction != null)
                {
                    if (transaction.GetStatus() == TransactionStatus.Started)
                    {
                        transaction.Commit();
                    }
                }
            }

            catch (Exception ex)     
            {
                if (transaction != null)
                {
                    if (transaction.GetStatus() == TransactionStatus.Started)
                    {
                        transaction.RollBack();
                    }
                }
            }

            // Hiding the progress runs after both success and rollback because the exception is
            // caught above.
            UtilitiesVB.HideProgress();
            // The form is hidden before the message box so the summary appears alone, then closed.
            if (CloseForm)
            {
                try
                {
                    try
                    {
                        _dataGridViewSelectedComponents.FindForm().Hide();
                    }

                    catch (Exception ex)     
                    {
                    }

                    // The message joins the count label and the fixed label text, for example "5"
                    // and the elements-inserted caption.
                    string txt = lbInsertedElements.Text + " " + labelElementsInserted.Text;
                    BrinoNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(txt, MessageBoxIcon.Information, true, false);
                    _dataGridViewSelectedComponents.FindForm().Close();
                }

                catch (Exception ex)     
                {
                }
            }
        }

        /// <summary>
        /// Adds, removes or adjusts parameters of a rule's parameter set according to the rule
        /// type; existing parameters are kept so user values survive. Rule types not listed are
        /// left untouched, and a null item makes the switch throw, which is caught.
        /// </summary>
        public static void RefreshInsertRules(BrinoNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem item, int familySymbolId, ref Common.Serializations.RuleParameters.RuleParameterSet oParameterSet, Autodesk.Revit.DB.Document doc)
        {
            try
            {
                switch (item.Rule)
                {
                    // The three line-placement rules share the connection and intersection
                    // parameters.
                    case InsertElements.InsertElements.ElementInserRulesType.LineAtBothSides:
                    case InsertElements.InsertElements.ElementInserRulesType.LineLeft:
                    case InsertElements.InsertElements.ElementInserRulesType.LineRight:
                        {
                            RefreshParameters4LocationLine(oParameterSet, doc);
                            break;
                        }

                    case InsertElements.InsertElements.ElementInserRulesType.LineBetween:
                        {
                            // LineBetween gains a Rotation parameter with value 0 when it has
                            // none.
                            var param = oParameterSet.GetRuleParameter("Rotation");
                            if (param == null)
                                oParameterSet.AddRuleParameterDouble("Rotation", "Rotation", 0);
                            break;
                        }

                    case InsertElements.InsertElements.ElementInserRulesType.ParamLinearElementNone:
                    case InsertElements.InsertElements.ElementInserRulesType.ParamLinearElementLeft:
                        {
                            // These distribution and layout parameters are removed for the two
                            // linear rules so they do not appear in the parameter grid.
                            oParameterSet.RemoveRuleParameter("DistributionBy");
                            oParameterSet.RemoveRuleParameter("DistributionOn");
                            oParameterSet.RemoveRuleParameter("LayoutDirection");
                            oParameterSet.RemoveRuleParameter("LayoutRule");
                            oParameterSet.RemoveRuleParameter("LayoutRuleValue");
                            oParameterSet.RemoveRuleParameter("Group");
                            try
                            {
                                // Wall-hosted families lose the Offset parameter; a failed lookup
                                // leaves it in place.
                                var famSymbol = (Autodesk.Revit.DB.FamilySymbol)BrinoNo.ElementUtils.CollectorUtils.GetElement(doc, familySymbolId);
                                var famHostBehavior = BrinoNo.ElementUtils.HostUtils.GetFamilyHostingBehavior(famSymbol);
                                if (famHostBehavior == FamilyHostingBehavior.Wall)
                                    oParameterSet.RemoveRuleParameter("Offset");
                            }

                            catch (Exception ex)     
                            {
                            }

                            // PowerParameter lists the names of the type's HVAC power parameters,
                            // sorted by name, defaulting to the first; types with no such
                            // parameter get none.
                            var parParamPower = oParameterSet.GetRuleParameter("PowerParameter");
                            if (parParamPower == null)
                            {
                                var element2 = BrinoNo.ElementUtils.CollectorUtils.GetElement(doc, familySymbolId);
                                var parameters = BrinoNo.ElementUtils.ParameterUtilsAc.GetElementParameters(element2, SpecTypeId.HvacPower);
                                if (parameters != null && parameters.Count > 0)
                                {
                                    var tb = BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet.GetKeyValuesDataTable();
                                    foreach (var param in parameters)
                                        tb.Rows.Add(new object[] { param.Definition.Name, param.Definition.Name });
                                    tb.DefaultView.Sort = "Name";
                                    // The true argument is passed through to
                                    // AddRuleParameterWithKeyValues with the other defaults.
                                    var rr = oParameterSet.AddRuleParameterWithKeyValues("PowerParameter", Ac.Mui.Localization.GetString("labelPowerParameterName"), tb.DefaultView[0][0].ToString(), tb, true);
                                    rr.ManualyAdded = true;
                                }
                            }

                            // MinimalWidth defaults to 0.75 only when absent, so a value the user
                            // already changed is kept.
                            var parMiWi = oParameterSet.GetRuleParameter("MinimalWidth");
                            if (parMiWi == null)
                            {
                                var r = oParameterSet.AddRuleParameterDouble("MinimalWidth", Ac.Mui.Localization.GetString("labelMinimalRatio"), 0.75);
                                r.ManualyAdded = true;
                                // For the Left rule MinimalWidth is forced to "-100" and hidden,
                                // and an existing SEExtension is set to "0" and hidden.
                                if (item.Rule == InsertElements.InsertElements.ElementInserRulesType.ParamLinearElementLeft)
                                {
                                    r.ValueString = "-100";
                                    r.Hidden = true;
                                    var seExt = oParameterSet.GetRuleParameter("SEExtension");
                                    if (seExt is object)
                                    {
                                        seExt.ValueString = "0";
                                        seExt.Hidden = true;
                                    }
                                }
                            }

                            break;
                        }
                }
            }

            catch (Exception ex)     
            {
            }
        }

        /// <summary>
        /// Builds the connection direction choices: V gives T and B, H gives A, R and L, each with
        /// a localized name. Any other mode, including null, returns an empty table.
        /// </summary>
        internal static DataTable GetConnectionDirection(Autodesk.Revit.DB.Document doc, string mode)
        {
            DataTable tb = BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet.GetKeyValuesDataTable();
            switch (mode ?? "")
            {
                case "V":
                    {
                        tb.Rows.Add(new[] { "T", Ac.Mui.Localization.GetString("labelTop") });
                        tb.Rows.Add(new[] { "B", Ac.Mui.Localization.GetString("labelBottom") });
                        break;
                    }

                case "H":
                    {
                        tb.Rows.Add(new[] { "A", Ac.Mui.Localization.GetString("labelBoth") });
                        tb.Rows.Add(new[] { "R", Ac.Mui.Localization.GetString("labelRight") });
                        tb.Rows.Add(new[] { "L", Ac.Mui.Localization.GetString("labelLeft") });
                        break;
                    }
            }

            return tb;
        }

        /// <summary>
        /// Returns key-value rows of line styles, always starting with "-1" for None; with onlyNone
        /// that row is the whole list. Returns null if collecting fails.
        /// </summary>
        private static DataTable GetLineStyles(Autodesk.Revit.DB.Document document, bool onlyNone = false)
        {
            try
            {
                DataTable ddd = BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet.GetKeyValuesDataTable();
                // The "-1" key is the none value that SetDataIntersectionCategory checks for.
                ddd.Rows.Add(new object[] { Conversions.ToString(-1), BrinoNo.Revit.Extentions.Utilities.TranslationUtilities.GetMessageText("globalCaptionNone") });
                if (onlyNone)
                    return ddd;
                int CategoryId = -2000051; // OST_Lines
                // Only ModelLine curve elements contribute, so styles unused by any model line in
                // the document are not listed.
                FilteredElementCollector filteredElementCollector = BrinoNo.ElementUtils.FilteredElementCollectorUtils.GetFilteredElementCollectorByClass(document, typeof(CurveElement));
                var dict = new Dictionary<string, string>();
                foreach (var element in filteredElementCollector)
                {
                    if (element is ModelLine)
                    {
                        var ml = (ModelLine)element;
                        if (ml.LineStyle is object)
                        {
                            // The dictionary keys by style id so each style appears once however
                            // many lines use it.
                            if (!dict.ContainsKey(ml.LineStyle.Id.IntegerValue.ToString()))
                                dict.Add(ml.LineStyle.Id.IntegerValue.ToString(), ml.LineStyle.Name);
                        }
                    }
                }

                DataTable ddd1 = BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet.GetKeyValuesDataTable();
                foreach (KeyValuePair<string, string> kp in dict)
                    ddd1.Rows.Add(new[] { kp.Key, kp.Value });
                // The styles are sorted by name and appended after None, keeping None first.
                ddd1.DefaultView.Sort = "Name";
                foreach (object item in ddd1.DefaultView)
                    ddd.Rows.Add(new[] { NewLateBinding.LateIndexGet(item, new object[] { 0 }, null), NewLateBinding.LateIndexGet(item, new object[] { 1 }, null) });
                return ddd;
            }

            catch (Exception ex)     
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the parent category id of a graphics style's category, or -1 for a null style, a
        /// missing category or parent, or a view-specific style.
        /// </summary>
        public int GetGraphicsStyleCategoryParentId(Autodesk.Revit.DB.GraphicsStyle gs)
        {
            try
            {
                if (gs is null)
                    return -1;
                if (gs.GraphicsStyleCategory is null)
                    return -1;
                if (gs.GraphicsStyleCategory.Parent is null)
                    return -1;
                if (gs.ViewSpecific == true)
                    return -1;
                return gs.GraphicsStyleCategory.Parent.Id.IntegerValue;
            }
            catch (Exception ex)
            {
            }

            return -1;
        }

        /// <summary>
        /// Returns the element as a ModelLine, or null for any other element type.
        /// </summary>
        private ModelLine GetModelLine(Autodesk.Revit.DB.Element elem)
        {
            try
            {
                if (elem is ModelLine)
                    return (ModelLine)elem;
            }

            catch (Exception ex)     
            {
            }

            return null;
        }

        /// <summary>
        /// Replaces the element grid's data with elements chosen in another window stored in the
        /// AppDomain slot "AppConfig.InsertElementsSelectedForm.". A MODIFY2_TEST is tried first,
        /// then a FormBidData; an empty slot leaves Elements unchanged.
        /// </summary>
        private void CheckExternalData(ref System.Windows.Forms.DataGridView Elements)
        {
            // Selected  elements from ELementBrowserModify2(it is stored In AppDomaidn space)
            Common.Controls.MODIFY2_TEST bd = null;
            try
            {
                // A slot holding another type makes the cast throw, leaving bd null so the
                // FormBidData branch is tried.
                bd = (Common.Controls.MODIFY2_TEST)System.AppDomain.CurrentDomain.GetData("AppConfig.InsertElementsSelectedForm.");
            }

            catch (Exception ex)     
            {
            }

            // The browser grid's DataTable is read row by row; the selected columns fetched here
            // do not affect the result.
            if (bd != null)
            {
                var eb = bd.elementBrowser;
                var selColumns = eb.GetSelectedColumns();
                var bb = eb.GetBidBrowser();
                var dgv = bb.GetDataGridView();
                var data = (DataTable)dgv.DataSource;
                var dtNew = (DataTable)Elements.DataSource;
                // Clone keeps the element grid's schema, so the new table has the Id and
                // ElementObject columns the rules code reads.
                var dtNew1 = dtNew.Clone();
                dtNew1.Rows.Clear();
                dtNew1.AcceptChanges();
                foreach (DataRow dr in data.Rows)
                {
                    try
                    {
                        // Each source row carries its ElementInfoCS in the ZALTEZAElementHid
                        // column; rows without one fail the cast and are skipped.
                        var eInfo = (ElementInfoCS)dr["ZALTEZAElementHid"];
                        var newRow = dtNew1.NewRow();
                        newRow["Id"] = eInfo.Element.Id.IntegerValue;
                        newRow["ElementObject"] = eInfo.Element;
                        dtNew1.Rows.Add(newRow);
                    }

                    catch (Exception ex)     
                    {
                    }
                }

                dtNew1.AcceptChanges();
                var form = _dataGridViewSelectedComponents.FindForm();
                form.SuspendLayout();
                // The grid is detached and hidden, rebound to the new table and re-added to the
                // form, inside a suspended layout.
                Elements.Parent = null;
                Elements.Visible = false;
                Elements.DataSource = null;
                Elements.DataSource = dtNew1;
                form.Controls.Add(Elements);
                form.ResumeLayout();
            }
            else
            {
                // Selected  elements from BIDBrowserModify2(it is stored In AppDomaidn space)
                Revit.Extentions.BIDGUI.Forms.FormBidData FormBidData = null;
                try
                {
                    // Same slot, read as a FormBidData when it did not hold a MODIFY2_TEST.
                    FormBidData = (Revit.Extentions.BIDGUI.Forms.FormBidData)AppDomain.CurrentDomain.GetData("AppConfig.InsertElementsSelectedForm.");
                }

                catch (Exception ex)     
                {
                }

                // This branch builds the same Id and ElementObject table from the data grid of the
                // FormBidData.
                if (FormBidData != null)
                {
                    var bb = FormBidData.bidData;
                    var selColumns = BrinoNo.Utilities.DgvUtils.GetSelectedColumns(bb.dataGridView);
                    var dgv = bb.dataGridView;
                    var data = (DataTable)dgv.DataSource;
                    var dtNew = (DataTable)Elements.DataSource;
                    var dtNew1 = dtNew.Clone();
                    dtNew1.Rows.Clear();
                    dtNew1.AcceptChanges();
                    foreach (DataRow dr in data.Rows)
                    {
                        try
                        {
                            var eInfo = (ElementInfoCS)dr["ZALTEZAElementHid"];
                            var newRow = dtNew1.NewRow();
                            newRow["Id"] = eInfo.Element.Id.IntegerValue;
                            newRow["ElementObject"] = eInfo.Element;
                            dtNew1.Rows.Add(newRow);
                        }

                        catch (Exception ex)     
                        {
                        }
                    }

                    dtNew1.AcceptChanges();
                    var form = _dataGridViewSelectedComponents.FindForm();
                    form.SuspendLayout();
                    Elements.Parent = null;
                    Elements.Visible = false;
                    Elements.DataSource = null;
                    Elements.DataSource = dtNew1;
                    form.Controls.Add(Elements);
                    form.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Reacts to edits in the rule parameter grid: a ConnectionType change fills or locks the
        /// dependent combo rows, an IntersectionCategory change reloads the family type list, and
        /// every edit refreshes the gray or black formatting.
        /// </summary>
        internal void ParameterCellValueChanged(System.Windows.Forms.DataGridView dgv, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            try
            {
                // Header row events with a negative index are ignored.
                if (e.RowIndex < 0)
                {
                }
                else
                {
                    var row = dgv.Rows[e.RowIndex];
                    string name = Conversions.ToString(row.Cells["Name"].Value);
                    // ConnectionType values H and V fill the direction and category lists for that
                    // mode.
                    if ((name ?? "") == "ConnectionType")
                    {
                        string mode = dgv.Rows[e.RowIndex].Cells["Value"].Value.ToString();
                        switch (mode ?? "")
                        {
                            case "H":
                                {
                                    SetData(ref dgv, "H");
                                    break;
                                }

                            case "V":
                                {
                                    SetData(ref dgv, "V");
                                    break;
                                }

                            // The empty key is the None choice added by
                            // RefreshParameters4LocationLine, and it locks the dependent rows.
                            case "":
                                {
                                    SetDataReadOnly(ref dgv);
                                    break;
                                }
                        }
                    }

                    if ((name ?? "") == "IntersectionCategory")
                        SetDataIntersectionCategory(row);

                    // Formatting runs after the read-only flags change so gray text follows the
                    // new state.
                    SetParametersFormating(dgv);
                }
            }

            catch (Exception ex)     
            {
            }
        }

        /// <summary>
        /// Makes the direction, category and intersection combo cells read-only and hides their
        /// drop-down buttons; cells that are not combo boxes throw on the cast and are skipped.
        /// </summary>
        private void SetDataReadOnly(ref System.Windows.Forms.DataGridView dgv)
        {
            foreach (DataGridViewRow row in dgv.Rows)
            {
                string rowName = row.Cells["Name"].Value.ToString();
                switch (rowName ?? "")
                {
                    case "ConnectionDirection":
                    case "Connect2Category":
                    case "IntersectionCategory":
                    case "IntersectionFamilyType":
                        {
                            try
                            {
                                var cmb = (DataGridViewComboBoxCell)row.Cells["Value"];
                                cmb.ReadOnly = true;
                                cmb.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                            }

                            catch (Exception ex)     
                            {
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Fills the ConnectionDirection and Connect2Category combo cells with the lists for mode H
        /// or V, unlocks the intersection rows, and restores each cell's stored value when it is in
        /// the new list.
        /// </summary>
        private void SetData(ref System.Windows.Forms.DataGridView dgv, string mode)
        {
            // Both lists are built once for the mode and shared by the matching rows.
            DataTable d1 = GetConnectionDirection(_uiApp.ActiveUIDocument.Document, mode);
            DataTable d2 = InsertElements.InsertElements.InsertElementsControler.GetConnect2CategoryData(_uiApp.ActiveUIDocument.Document, mode);
            foreach (DataGridViewRow row in dgv.Rows)
            {
                string rowName = row.Cells["Name"].Value.ToString();
                switch (rowName ?? "")
                {
                    case "ConnectionDirection":
                        {
                            var cmb = (DataGridViewComboBoxCell)row.Cells["Value"];
                            cmb.ReadOnly = false;
                            cmb.DataSource = null;
                            cmb.DataSource = d1;
                            cmb.ValueMember = "Id";
                            cmb.DisplayMember = "Name";
                            // The first list entry is set before the stored value is looked up, so
                            // a stored key missing from the new list falls back to the first
                            // entry, for example V changing to H gives A.
                            cmb.Value = d1.Rows[0][0];
                            cmb.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                            try
                            {
                                // The stored key comes from the RuleParameter object in the row's
                                // hidden RuleParameter cell, compared as a string with each Id.
                                var rp = (BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameter)row.Cells["RuleParameter"].Value;
                                if (!string.IsNullOrEmpty(rp.ValueString))
                                {
                                    foreach (object item in d1.Rows)
                                    {
                                        if ((NewLateBinding.LateIndexGet(item, new object[] { "Id" }, null).ToString() ?? "") == (rp.ValueString ?? ""))
                                        {
                                            cmb.Value = NewLateBinding.LateIndexGet(item, new object[] { "Id" }, null);
                                            break;
                                        }
                                    }
                                }
                            }

                            catch (Exception ex)     
                            {
                            }

                            break;
                        }

                    case "Connect2Category":
                        {
                            var cmb = (DataGridViewComboBoxCell)row.Cells["Value"];
                            cmb.ReadOnly = false;
                            cmb.DataSource = null;
                            cmb.DataSource = d2;
                            cmb.ValueMember = "Id";
                            cmb.DisplayMember = "Name";
                            // Connect2Category uses the same default-then-restore steps with the
                            // category list.
                            cmb.Value = d2.Rows[0][0];
                            cmb.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                            try
                            {
                                var rp = (BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameter)row.Cells["RuleParameter"].Value;
                                if (!string.IsNullOrEmpty(rp.ValueString))
                                {
                                    foreach (object item in d2.Rows)
                                    {
                                        if ((NewLateBinding.LateIndexGet(item, new object[] { "Id" }, null).ToString() ?? "") == (rp.ValueString ?? ""))
                                        {
                                            cmb.Value = NewLateBinding.LateIndexGet(item, new object[] { "Id" }, null);
                                            break;
                                        }
                                    }
                                }
                            }

                            catch (Exception ex)     
                            {
                            }

                            break;
                        }

                    // IntersectionFamilyType is only unlocked here; its list depends on the
                    // intersection category.
                    case "IntersectionFamilyType":
                        {
                            try
                            {
                                var cmb = (DataGridViewComboBoxCell)row.Cells["Value"];
                                cmb.ReadOnly = false;
                                cmb.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                            }

                            catch (Exception ex)     
                            {
                            }

                            break;
                        }

                    case "IntersectionCategory":
                        {
                            try
                            {
                                var cmb = (DataGridViewComboBoxCell)row.Cells["Value"];
                                cmb.ReadOnly = false;
                                cmb.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                                SetDataIntersectionCategory(row);
                            }

                            catch (Exception ex)     
                            {
                            }

                            break;
                        }
                }
            }

            // The second pass runs SetDataIntersectionCategory after every row was processed, so
            // the family type row ends in the state chosen by the category even when the first
            // pass unlocked it later in row order.
            foreach (DataGridViewRow row in dgv.Rows)
            {
                string rowName = row.Cells["Name"].Value.ToString();
                switch (rowName ?? "")
                {
                    case "IntersectionCategory":
                        {
                            try
                            {
                                var cmb = (DataGridViewComboBoxCell)row.Cells["Value"];
                                cmb.ReadOnly = false;
                                cmb.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                                SetDataIntersectionCategory(row);
                            }

                            catch (Exception ex)     
                            {
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Shows read-only parameter rows with gray Caption and Value text and editable rows with
        /// black text; other columns keep their style.
        /// </summary>
        internal void SetParametersFormating(System.Windows.Forms.DataGridView dgv)
        {
            try
            {
                foreach (DataGridViewRow row in dgv.Rows)
                {
                    if (row.Cells["Value"].ReadOnly == true)
                    {
                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            if ((cell.OwningColumn.Name ?? "") == "Caption" || (cell.OwningColumn.Name ?? "") == "Value")
                                cell.Style.ForeColor = System.Drawing.Color.Gray;
                        }
                    }

                    else
                    {
                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            if ((cell.OwningColumn.Name ?? "") == "Caption" || (cell.OwningColumn.Name ?? "") == "Value")
                                cell.Style.ForeColor = System.Drawing.Color.Black;
                        }
                    }
                }
            }

            catch (Exception ex)     
            {
            }
        }

        /// <summary>
        /// Returns the intersection category choices: None as "-1", then Lines and Structural
        /// Framing sorted by name, with category ids stored as strings.
        /// </summary>
        private static DataTable GetIntersectCategories(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                DataTable ddd = BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet.GetKeyValuesDataTable();
                ddd.Rows.Add(new object[] { Conversions.ToString(-1), BrinoNo.Revit.Extentions.Utilities.TranslationUtilities.GetMessageText("globalCaptionNone") });
                DataTable dt = BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet.GetKeyValuesDataTable();
                Category category = BrinoNo.ElementUtils.CategoryUtils.GetCategory(doc, BuiltInCategory.OST_Lines);
                // Ids are stored as strings so they compare with the string keys read back from
                // the Value cell.
                dt.Rows.Add(new object[] { Conversions.ToString(category.Id.IntegerValue), category.Name });
                category = BrinoNo.ElementUtils.CategoryUtils.GetCategory(doc, BuiltInCategory.OST_StructuralFraming);
                dt.Rows.Add(new object[] { Conversions.ToString(category.Id.IntegerValue), category.Name });
                dt.DefaultView.Sort = "Name";
                foreach (object item in dt.DefaultView)
                    ddd.Rows.Add(new object[] { NewLateBinding.LateIndexGet(item, new object[] { 0 }, null), NewLateBinding.LateIndexGet(item, new object[] { 1 }, null) });
                return ddd;
            }

            catch (Exception ex)     
            {
            }

            return null;
        }

        /// <summary>
        /// Adds each missing connection and intersection parameter with a default and marks it
        /// ManualyAdded; parameters already in the set are kept as they are.
        /// </summary>
        private static void RefreshParameters4LocationLine(BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet oParameterSet, Autodesk.Revit.DB.Document doc)
        {
            var param = oParameterSet.GetRuleParameter("ConnectionType");
            if (param == null)
            {
                // ConnectionType offers None with key "", V and H; the first row makes None the
                // default.
                DataTable ddd = BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet.GetKeyValuesDataTable();
                ddd.Rows.Add(new[] { "", BrinoNo.Revit.Extentions.Utilities.TranslationUtilities.GetMessageText("globalCaptionNone") });
                ddd.Rows.Add(new[] { "V", BrinoNo.Revit.Extentions.Utilities.TranslationUtilities.GetMessageText("globalCaptionVertical") });
                ddd.Rows.Add(new[] { "H", BrinoNo.Revit.Extentions.Utilities.TranslationUtilities.GetMessageText("globalCaptionHorizontal") });
                var rr = oParameterSet.AddRuleParameterWithKeyValues("ConnectionType", Ac.Mui.Localization.GetString("labelConnectionType"), ddd.DefaultView[0][0].ToString(), ddd);
                rr.ManualyAdded = true;
            }

            var param1 = oParameterSet.GetRuleParameter("ConnectionDirection");
            if (param1 == null)
            {
                // Direction and category lists start in vertical mode, matching the V lists
                // SetData would build.
                var ddd = GetConnectionDirection(doc, "V");
                var rr = oParameterSet.AddRuleParameterWithKeyValues("ConnectionDirection", Ac.Mui.Localization.GetString("labelConnectionDirection"), ddd.DefaultView[0][0].ToString(), ddd);
                rr.ManualyAdded = true;
            }

            var param2 = oParameterSet.GetRuleParameter("Connect2Category");
            if (param2 == null)
            {
                var ddd = InsertElements.InsertElements.InsertElementsControler.GetConnect2CategoryData(doc, "V");
                var rr = oParameterSet.AddRuleParameterWithKeyValues("Connect2Category", Ac.Mui.Localization.GetString("labelConnect2Category"), ddd.DefaultView[0][0].ToString(), ddd);
                rr.ManualyAdded = true;
            }

            var param5 = oParameterSet.GetRuleParameter("IntersectionCategory");
            if (param5 == null)
            {
                // The first row of the intersection category list is "-1", so None is the default.
                var ddd = GetIntersectCategories(doc);
                var rr = oParameterSet.AddRuleParameterWithKeyValues("IntersectionCategory", Ac.Mui.Localization.GetString("labelIntersectionCategory"), ddd.DefaultView[0][0].ToString(), ddd);
                rr.ManualyAdded = true;
            }

            var param4 = oParameterSet.GetRuleParameter("IntersectionFamilyType");
            if (param4 == null)
            {
                // The family type list starts with only None; SetDataIntersectionCategory fills it
                // once a category is chosen.
                var ddd = GetLineStyles(doc, true);
                var rr = oParameterSet.AddRuleParameterWithKeyValues("IntersectionFamilyType", Ac.Mui.Localization.GetString("labelIntersectionFamilyType"), ddd.DefaultView[0][0].ToString(), ddd);
                rr.ManualyAdded = true;
            }

            var param3 = oParameterSet.GetRuleParameter("IntersectionMaxDistance");
            if (param3 == null)
            {
                // The default maximum distance depends on the document's display unit system;
                // systems other than metric and imperial keep 0.
                double value = 0;
                switch (doc.DisplayUnitSystem)
                {
                    case DisplayUnit.METRIC:
                        {
                            // Metric documents get 10000 for smart hangers, otherwise 3000.
                            if (GlobalConstantsIE.IsSmartHangers)
                                value = 10000d;
                            else
                            {
                                value = 3000d;
                            }

                            break;
                        }

                    case DisplayUnit.IMPERIAL:
                        {
                            // Imperial documents convert a length through
                            // Document_Length_DUT_FromApi before storing it.
                            if (GlobalConstantsIE.IsSmartHangers)
                                value = BrinoNo.Revit.UnitUtilities.UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(32.808399d, doc);
                            else
                            {
                                value = BrinoNo.Revit.UnitUtilities.UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(10d, doc);
                            }

                            break;
                        }
                }

                var rr = oParameterSet.AddRuleParameterDouble("IntersectionMaxDistance", Ac.Mui.Localization.GetString("labelIntersectionMaxDistance"), value);
                rr.ManualyAdded = true;
            }
        }

        /// <summary>
        /// Loads the IntersectionFamilyType row's choices for the category chosen in the given row:
        /// "-1" locks that row, the Lines category lists line styles, and any other category lists
        /// its element types. A missing IntersectionFamilyType row makes the code throw, which is
        /// caught.
        /// </summary>
        private void SetDataIntersectionCategory(DataGridViewRow row)
        {
            try
            {
                var dgv = row.DataGridView;
                string catStr = Conversions.ToString(row.Cells["Value"].Value);
                var row1 = GetRow(dgv, "IntersectionFamilyType");
                // The "-1" key is the None entry of GetIntersectCategories.
                if ((catStr ?? "") == "-1")
                {
                    row1.Cells["Value"].ReadOnly = true;
                    try
                    {
                        var cmb = (DataGridViewComboBoxCell)row1.Cells["Value"];
                        cmb.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                    }

                    catch (Exception ex)     
                    {
                    }
                }

                else
                {
                    row1.Cells["Value"].ReadOnly = false;
                    int catInt = Conversions.ToInteger(catStr);
                    DataTable ddd = null;
                    // Lines lists line styles; every other id is cast to BuiltInCategory, which
                    // relies on the category id equal to the BuiltInCategory value.
                    if (catInt == (int)BrinoNo.ElementUtils.GlobalConstantsCategories.Lines)
                        ddd = GetLineStyles(_uiApp.ActiveUIDocument.Document);
                    else
                    {
                        var bic = (BuiltInCategory)catInt;
                        ddd = GetFamilyTypes(bic);
                    }

                    {
                        var cmb = (DataGridViewComboBoxCell)row1.Cells["Value"];
                        cmb.ReadOnly = false;
                        cmb.DataSource = null;
                        cmb.DataSource = ddd;
                        cmb.ValueMember = "Id";
                        cmb.DisplayMember = "Name";
                        // Row 0 is None in both lists, so it becomes the fallback.
                        cmb.Value = ddd.Rows[0][0];
                        cmb.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                        try
                        {
                            var rp = (BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameter)row1.Cells["RuleParameter"].Value;
                            // The stored choice is matched by display name, the "Family : Type"
                            // text that UpdateElementsData writes into ObjectDisplayName, not by
                            // id.
                            if (!string.IsNullOrEmpty(rp.ObjectDisplayName))
                            {
                                foreach (object item in ddd.Rows)
                                {
                                    if ((NewLateBinding.LateIndexGet(item, new object[] { "Name" }, null).ToString() ?? "") == (rp.ObjectDisplayName ?? ""))
                                    {
                                        cmb.Value = NewLateBinding.LateIndexGet(item, new object[] { "Id" }, null);
                                        break;
                                    }
                                }
                            }
                        }

                        catch (Exception ex)     
                        {
                        }
                    }
                }
            }

            catch (Exception ex)     
            {
            }
        }

        /// <summary>
        /// Finds the parameter grid row whose RuleParameter object has the given name; rows without
        /// such an object are skipped, and null comes back when nothing matches.
        /// </summary>
        private DataGridViewRow GetRow(System.Windows.Forms.DataGridView dataGridView, string name)
        {
            try
            {
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    try
                    {
                        var rp = (BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameter)row.Cells["RuleParameter"].Value;
                        if ((rp.Name ?? "") == (name ?? ""))
                            return row;
                    }

                    catch (Exception ex)     
                    {
                    }
                }
            }

            catch (Exception ex)     
            {
            }

            return null;
        }

        /// <summary>
        /// Lists the distinct element types of a category as "Family : Type" names sorted by name
        /// after a "-1" None row; returns null if collecting fails.
        /// </summary>
        private DataTable GetFamilyTypes(BuiltInCategory bic)
        {
            try
            {
                DataTable ddd = BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet.GetKeyValuesDataTable();
                ddd.Rows.Add(new object[] { Conversions.ToString(-1), BrinoNo.Revit.Extentions.Utilities.TranslationUtilities.GetMessageText("globalCaptionNone") });
                var elements = BrinoNo.ElementUtils.CollectorUtils.GetElementsOfCategory(_uiApp.ActiveUIDocument.Document, bic);
                var dict = new Dictionary<string, string>();
                foreach (var item in elements)
                {
                    try
                    {
                        // Elements are grouped by their type id, so each type appears once;
                        // elements whose type cannot be read are skipped.
                        var elType = BrinoNo.ElementUtils.ElementInfoUtils.GetObjectTypeAsElementType(item);
                        if (!dict.ContainsKey(elType.Id.IntegerValue.ToString()))
                        {
                            var typeName = GetFamilyType(item);
                            dict.Add(elType.Id.IntegerValue.ToString(), typeName);
                        }
                    }

                    catch (Exception ex)     
                    {
                    }
                }

                DataTable ddd1 = BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet.GetKeyValuesDataTable();
                foreach (KeyValuePair<string, string> kp in dict)
                    ddd1.Rows.Add(new[] { kp.Key, kp.Value });
                ddd1.DefaultView.Sort = "Name";
                foreach (object item in ddd1.DefaultView)
                    ddd.Rows.Add(new[] { NewLateBinding.LateIndexGet(item, new object[] { 0 }, null), NewLateBinding.LateIndexGet(item, new object[] { 1 }, null) });
                return ddd;
            }

            catch (Exception ex)     
            {
            }

            return null;
        }

        /// <summary>
        /// Attaches the rule grid selection handler, the parameter grid validation, value change
        /// and formatting handlers, and the shared combo box click and dirty-state helpers, then
        /// runs the base setup.
        /// </summary>
        private void SetControls()
        {
            _dataGridViewRules.SelectionChanged += new EventHandler(_dataGridViewRules_SelectionChanged0);
            _dataGridViewParameters.Validating += new System.ComponentModel.CancelEventHandler(_dataGridViewParameters_Validating);
            _ruleParametersData.dgData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(FormRuleParameters_CellValueChanged);
            _ruleParametersData.dgData.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(BrinoNo.Utilities.DgvUtils.DataGridViewComboBox_CellClick);
            _ruleParametersData.dgData.CurrentCellDirtyStateChanged += new System.EventHandler(BrinoNo.Utilities.DgvUtils.DataGridViewComboBox_CurrentCellDirtyStateChanged);
            _ruleParametersData.dgData.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(FormRuleParameters_CellFormatting);
            // The base class setup runs after this class's handlers are attached.
            SetControls1();
        }

        /// <summary>
        /// Loads the parameter set of the chosen rule into the parameter control for the current
        /// selected-components cell, then lets the base class handle the selection.
        /// </summary>
        private void _dataGridViewRules_SelectionChanged0(object sender, System.EventArgs e)
        {
            try
            {
                var selCell = _dataGridViewRules.CurrentCell;
                var rulesConfigurationItem = (InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem)selCell.OwningRow.Cells["RulesConfigurationItem"].Value;
                var curCell = _dataGridViewSelectedComponents.CurrentCell;
                if (curCell is object)
                {
                    int ColumnIndex = curCell.ColumnIndex;
                    int RowIndex = curCell.RowIndex;
                    BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet oParameterSet = null;
                    // The configuration item of the clicked rule row is passed in, so a saved edit
                    // for that rule takes priority.
                    InitParameterSet(ref oParameterSet, ColumnIndex, RowIndex, rulesConfigurationItem);
                    _ruleParametersData.Init(oParameterSet, this, null, true, true);
                }

                // The base handler runs even when no selected-components cell is current.
                base._dataGridViewRules_SelectionChanged(RuntimeHelpers.GetObjectValue(sender), e);
            }

            catch (Exception ex)     
            {
            }
        }

        /// <summary>
        /// Produces the parameter set for a rule. A saved set from _configurationChanges for rci is
        /// returned first; otherwise the set comes from the Rule cell at the given grid position,
        /// with extra parameters added when enabled. Smart hangers mode applies translations, hides
        /// Elevation and sets the rule order in both paths.
        /// </summary>
        private void InitParameterSet(ref Common.Serializations.RuleParameters.RuleParameterSet oParameterSet, int ColumnIndex, int RowIndex, RulesConfiguration.RulesConfigurationItem rci = null)
        {
            if (rci is object)
            {
                // A saved set skips RefreshInsertRules, so it keeps exactly the parameters it was
                // stored with.
                oParameterSet = _configurationChanges.GetParameterSet(rci);
                if (oParameterSet is object)
                {
                    if (GlobalConstantsIE.IsSmartHangers)
                    {
                        SetParameterSetTranslations(ref oParameterSet);
                        oParameterSet.SetHidden("Elevation");
                        oParameterSet.SetRulesOrder(GlobalConstantsIE.SmartHangersRulesOrder);
                        var p = oParameterSet.GetRuleParameter("IntersectionMaxDistance");
                        if (p is object)
                            p.Hidden = false;
                        oParameterSet.Resource = new BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSetResourceManager("test", new System.Resources.ResourceManager(typeof(My.Resources.SmartHangers)));
                    }

                    return;
                }
            }

            // The cell at ColumnIndex must be the Rule cell; GetParameterSet also returns the
            // resolved configuration item through rci.
            oParameterSet = _rulesConfiguration.GetParameterSet(_dataGridViewSelectedComponents.Rows[RowIndex].Cells[ColumnIndex], ref rci);
            int familySymbolId = Conversions.ToInteger(_dataGridViewSelectedComponents.Rows[RowIndex].Cells["ID"].Value);
            if (GlobalConstantsIE.ShowAdditionalParameters)
                RefreshInsertRules(rci, familySymbolId, ref oParameterSet, _uiApp.ActiveUIDocument.Document);
            // Smart hangers mode hides Elevation, shows IntersectionMaxDistance and attaches the
            // SmartHangers resource manager.
            if (GlobalConstantsIE.IsSmartHangers)
            {
                SetParameterSetTranslations(ref oParameterSet);
                oParameterSet.SetHidden("Elevation");
                oParameterSet.SetRulesOrder(GlobalConstantsIE.SmartHangersRulesOrder);
                var p = oParameterSet.GetRuleParameter("IntersectionMaxDistance");
                if (p is object)
                    p.Hidden = false;
                oParameterSet.Resource = new BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSetResourceManager("test", new System.Resources.ResourceManager(typeof(My.Resources.SmartHangers)));
            }
        }

        /// <summary>
        /// Sets localized captions and tooltips on known parameter names.
        /// </summary>
        internal void SetParameterSetTranslations(ref Common.Serializations.RuleParameters.RuleParameterSet oParameterSet)
        {
            try
            {
                oParameterSet.SetCaption("Elevation", Ac.Mui.Localization.GetString("labelElevation"));
                oParameterSet.SetCaption("Offset", Ac.Mui.Localization.GetString("labelSideOffset"));
                oParameterSet.SetCaption("SEExtension", Ac.Mui.Localization.GetString("labelSEExtension"));
                oParameterSet.SetCaption("SEExtensionOption", Ac.Mui.Localization.GetString("labelSEExtensionOption"));
                oParameterSet.SetCaption("DistributionBy", Ac.Mui.Localization.GetString("labelDistributionBy"));
                oParameterSet.SetCaption("DistributionOn", Ac.Mui.Localization.GetString("labelDistributionOn"));
                oParameterSet.SetCaption("LayoutDirection", Ac.Mui.Localization.GetString("labelElevation"));
                oParameterSet.SetCaption("LayoutRule", Ac.Mui.Localization.GetString("labelLayoutRule"));
                oParameterSet.SetCaption("LayoutRuleValue", Ac.Mui.Localization.GetString("labelLayoutValue"));
                oParameterSet.SetCaption("Justification", Ac.Mui.Localization.GetString("labelJustification"));
                oParameterSet.SetCaption("IntersectionFamilyType", Ac.Mui.Localization.GetString("labelIntersectionFamilyType"));
                oParameterSet.SetToolTip("Offset", Ac.Mui.Localization.GetString("tpSideOffset"));
                oParameterSet.SetToolTip("SEExtension", Ac.Mui.Localization.GetString("tpStartEndExtension"));
                oParameterSet.SetToolTip("SEExtensionOption", Ac.Mui.Localization.GetString("tpInsertAtStartEnd"));
                oParameterSet.SetToolTip("LayoutRule", Ac.Mui.Localization.GetString("tpLayoutRule"));
                oParameterSet.SetToolTip("LayoutRuleValue", Ac.Mui.Localization.GetString("tpLayoutValue"));
                oParameterSet.SetToolTip("Justification", Ac.Mui.Localization.GetString("tpJustification"));
                oParameterSet.SetToolTip("ConnectionType", Ac.Mui.Localization.GetString("tpConnectionType"));
                oParameterSet.SetToolTip("ConnectionDirection", Ac.Mui.Localization.GetString("tpConnectionDirection"));
                oParameterSet.SetToolTip("Connect2Category", Ac.Mui.Localization.GetString("tpConnectToCategory"));
                oParameterSet.SetToolTip("IntersectionCategory", Ac.Mui.Localization.GetString("tpIntersectionCategory"));
                oParameterSet.SetToolTip("IntersectionFamilyType", Ac.Mui.Localization.GetString("tpIntersectionFamilyType"));
                oParameterSet.SetToolTip("IntersectionMaxDistance", Ac.Mui.Localization.GetString("tpIntersectionMaximalDistance"));
            }

            catch (Exception ex)     
            {
            }
        }

        /// <summary>
        /// Forwards value changes of the parameter grid to ParameterCellValueChanged with the
        /// sending grid.
        /// </summary>
        internal void FormRuleParameters_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            try
            {
                var dgv = (System.Windows.Forms.DataGridView)sender;
                if (dgv is object)
                    ParameterCellValueChanged(dgv, e);
            }

            catch (Exception ex)     
            {
            }
        }

        /// <summary>
        /// Attached as the CellFormatting handler but does nothing.
        /// </summary>
        internal void FormRuleParameters_CellFormatting(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// When the parameter grid loses focus, the edited values are copied into the parameter
        /// set, the family type display name is refreshed, and the set is saved under the current
        /// rule's configuration item. _configurationChanges is then reloaded through Deserialize.
        /// </summary>
        private void _dataGridViewParameters_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _ruleParametersData.RefreshParameterSet();
            var rci = (InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem)_dataGridViewRules.CurrentCell.OwningRow.Cells["RulesConfigurationItem"].Value;
            // This must run before saving, so the stored set carries the display name that
            // SetDataIntersectionCategory matches on.
            UpdateElementsData(ref _ruleParametersData.ParameterSet);
            _configurationChanges.Update(_ruleParametersData.ParameterSet, rci);
            _configurationChanges = RulesConfigurationChanges.Deserialize();
        }

        /// <summary>
        /// Writes the "Family : Type" name of the element whose id is in IntersectionFamilyType's
        /// value into ObjectDisplayName; a set without that parameter is unchanged.
        /// </summary>
        private void UpdateElementsData(ref BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet ParameterSet)
        {
            var param5 = ParameterSet.GetRuleParameter("IntersectionFamilyType");
            if (param5 is object)
            {
                var elem = BrinoNo.ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, Conversions.ToInteger(param5.ValueString));
                param5.ObjectDisplayName = GetFamilyType(elem);
            }
        }

        /// <summary>
        /// Builds the "Family : Type" display name from ElementInfoCS; returns null for a null
        /// element or on failure.
        /// </summary>
        private string GetFamilyType(Autodesk.Revit.DB.Element elem)
        {
            try
            {
                if (elem is object)
                {
                    ElementInfoCS eInfo = new ElementInfoCS(elem, true);
                    string strFamilyType = eInfo.Family + " : " + eInfo.Type;
                    return strFamilyType;
                }
            }

            catch (Exception ex)     
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the parameter set for a configuration item, using the grid's first cell when no
        /// saved set exists; an empty grid or any error gives null.
        /// </summary>
        public BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet GetParameterSetFromRulesConfiguration(RulesConfiguration.RulesConfigurationItem item)
        {
            try
            {
                int ColIndex = 0;
                int rowIndex = 0;
                BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet oParameterSet = null;
                InitParameterSet(ref oParameterSet, ColIndex, rowIndex, item);
                return oParameterSet;
            }

            catch (Exception ex)     
            {
            }

            return null;
        }

        /// <summary>
        /// Maps a rule selection id to its configuration item by RuleUID. It returns a result only
        /// when exactly one item has that UID, so zero or two matches give null, as does an id
        /// missing from RulesSelection.
        /// </summary>
        public RulesConfiguration.RulesConfigurationItem GetRulesConfigurationItem(int id)
        {
            try
            {
                var ruleUID = this.RulesSelection[id];
                var bb = _rulesConfiguration.Items.Where(item => item.RuleUID == ruleUID);
                var cv = bb.Select(item => item).ToList();
                if (cv.Count == 1)
                    return cv[0];
            }

            catch (Exception ex)     
            {
            }

            return null;
        }

        /// <summary>
        /// Shows the rule configuration dialog, reloads the configuration, and clears the whole
        /// selection when any saved parameter change no longer passes Check against the new
        /// configuration.
        /// </summary>
        public void Configure(string libraryLocation)
        {
            string formTitle = Ac.Mui.Localization.GetString("buttonConfigureRules");
            var configurationForm = new ConfigureRulesForm(_uiApp, formTitle, libraryLocation);
            configurationForm.ShowDialog();
            InitRulesConfiguration(libraryLocation);
            try
            {
                // Remove(true) runs at most once because the loop stops at the first failed check.
                foreach (RulesConfigurationChangesItem item in _configurationChanges.Items)
                {
                    if (item.Check(_rulesConfiguration) == false)
                    {
                        Remove(true);
                        break;
                    }
                }
            }

            catch (Exception ex)     
            {
            }
        }
    }
}
