using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Revit.Extentions.Common.StorageClasses;
using BrinoNo.Revit.Extentions.Utilities;

namespace BrinoNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// The controls of the insert dialog that a controller drives (component tree, selected
    /// components, their rules and rule parameters, the elements to insert around) and the
    /// bookkeeping between the selected components and the rules grid.
    /// </summary>
    public class InsertElementsControler
    {
        public TreeView tvComponents;
        public string Rules_HeaderText;
        public FamilySymbolsData SelectedFamilySymbolsData;
        public bool CloseForm;
        public List<Guid> RulesSelection = new List<Guid>();
        protected DataGridView _dataGridViewSelectedComponents;
        protected DataGridView _dataGridViewRules;
        protected DataGridView _dataGridViewParameters;
        protected DataGridView dgElements;
        protected DataTable dtElements;
        protected Button btRemovePlus;
        protected Label lbInsertedElements;
        protected Label labelElementsInserted;
        protected bool _showDataError;

        /// <summary>
        /// The categories a support can be connected to, after "all" (-1): above or below it (V)
        /// or beside it (H).
        /// </summary>
        public static DataTable GetConnect2CategoryData(Document doc, string mode)
        {
            DataTable table = RuleParameterSet.GetKeyValuesDataTable();
            table.Rows.Add(((int)BuiltInCategory.INVALID).ToString(), TranslationUtilities.GetMessageText("globalCaptionAll"));
            BuiltInCategory[] categories = mode == "H"
                ? new[] { BuiltInCategory.OST_Walls, BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_CLines }
                : new[] { BuiltInCategory.OST_Floors, BuiltInCategory.OST_Roofs, BuiltInCategory.OST_Ceilings, BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_CLines };
            foreach (BuiltInCategory category in categories)
            {
                Category revitCategory = doc.Settings.Categories.get_Item(category);
                table.Rows.Add(((int)category).ToString(), revitCategory?.Name ?? category.ToString());
            }
            return table;
        }

        public void SetButtonsEnabled()
        {
            btRemovePlus.Enabled = _dataGridViewSelectedComponents.Rows.Count > 0;
        }

        protected void SetControls1()
        {
            _dataGridViewSelectedComponents.SelectionChanged += (sender, e) => SelectedComponents_SelectionChanged();
        }

        /// <summary>
        /// Shows the rules offered for the current component (the choices of its Rule cell) in the
        /// rules grid, with its chosen rule current.
        /// </summary>
        public void SelectedComponents_SelectionChanged()
        {
            DataGridViewRow row = _dataGridViewSelectedComponents.CurrentRow;
            if (!(row?.Cells["Rule"] is DataGridViewComboBoxCell ruleCell) || !(ruleCell.DataSource is DataTable rules))
            {
                return;
            }
            _dataGridViewRules.DataSource = rules;
            _dataGridViewRules.Columns["Id"].Visible = false;
            _dataGridViewRules.Columns["RulesConfigurationItem"].Visible = false;
            _dataGridViewRules.Columns["Name"].HeaderText = Rules_HeaderText;
            RulesSelection = rules.Rows.Cast<DataRow>().Select(r => (Guid)r["Id"]).ToList();
            int index = ruleCell.Value is Guid rule ? RulesSelection.IndexOf(rule) : -1;
            if (index >= 0 && index < _dataGridViewRules.Rows.Count)
            {
                _dataGridViewRules.CurrentCell = _dataGridViewRules.Rows[index].Cells["Name"];
            }
        }

        /// <summary>
        /// The rule chosen in the rules grid becomes the current component's rule.
        /// </summary>
        protected void _dataGridViewRules_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewRow component = _dataGridViewSelectedComponents.CurrentRow;
            DataGridViewRow rule = _dataGridViewRules.CurrentRow;
            if (component != null && rule != null && rule.Cells["Id"].Value is Guid ruleUID && !Equals(component.Cells["Rule"].Value, ruleUID))
            {
                component.Cells["Rule"].Value = ruleUID;
            }
        }
    }
}
