/*
 * Builds the filter line's controls in code and stacks them in a single column of one
 * TableLayoutPanel, which is docked to fill the control. Both the table and the control grow and
 * shrink to fit what they hold. The inner controls are public fields, so the code that owns the
 * view fills the combo boxes and reads the entered values directly.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrinoNo.CommonControls.UI.View
{
    /// <summary>
    /// One filter line: the parameter to search by, the comparison, the value and a message shown
    /// when the value is not valid, followed by the And/Or operation that joins it to the next
    /// line. The inner controls sit in one table, so their Parent.Parent is this view.
    /// </summary>
    public class FilteringViewWithNextBooleanOperationSelection : UserControl
    {
        public ComboBox comboBoxSearchBy;
        public ComboBox comboBoxFilterCriterias;
        public TextBox textBoxSearch;
        public Label labelCriteriaCheckMessage;
        public ComboBox comboBoxBooleanOperation;
        private readonly TableLayoutPanel tableLayoutPanelMain;

        public FilteringViewWithNextBooleanOperationSelection()
        {
            tableLayoutPanelMain = new TableLayoutPanel();
            comboBoxSearchBy = new ComboBox();
            comboBoxFilterCriterias = new ComboBox();
            textBoxSearch = new TextBox();
            labelCriteriaCheckMessage = new Label();
            comboBoxBooleanOperation = new ComboBox();
            // Layout is suspended while the controls are added and sized, so the table lays itself
            // out once instead of after every change.
            tableLayoutPanelMain.SuspendLayout();
            SuspendLayout();

            tableLayoutPanelMain.AutoSize = true;
            tableLayoutPanelMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanelMain.ColumnCount = 1;
            tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle());
            // The rows from top to bottom are: search-by field, comparison, value, check message
            // and boolean operation.
            tableLayoutPanelMain.Controls.Add(comboBoxSearchBy, 0, 0);
            tableLayoutPanelMain.Controls.Add(comboBoxFilterCriterias, 0, 1);
            tableLayoutPanelMain.Controls.Add(textBoxSearch, 0, 2);
            tableLayoutPanelMain.Controls.Add(labelCriteriaCheckMessage, 0, 3);
            tableLayoutPanelMain.Controls.Add(comboBoxBooleanOperation, 0, 4);
            tableLayoutPanelMain.Dock = DockStyle.Fill;
            tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            tableLayoutPanelMain.RowCount = 5;
            // Five default row styles, one for each control added above, so every row sizes to its
            // content.
            for (int i = 0; i < 5; i++)
                tableLayoutPanelMain.RowStyles.Add(new RowStyle());

            // DropDownList lets the user pick only from the listed items and not type free text.
            comboBoxSearchBy.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSearchBy.Name = "comboBoxSearchBy";
            comboBoxSearchBy.Size = new Size(229, 21);

            comboBoxFilterCriterias.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFilterCriterias.Name = "comboBoxFilterCriterias";
            comboBoxFilterCriterias.Size = new Size(229, 21);

            textBoxSearch.Name = "textBoxSearch";
            textBoxSearch.Size = new Size(229, 20);

            labelCriteriaCheckMessage.AutoSize = true;
            labelCriteriaCheckMessage.ForeColor = Color.Red;
            labelCriteriaCheckMessage.Name = "labelCriteriaCheckMessage";
            // The message label starts hidden and takes no room until the owning code makes it
            // visible. Because it is auto-sized, its width follows the message text.
            labelCriteriaCheckMessage.Visible = false;

            comboBoxBooleanOperation.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxBooleanOperation.Name = "comboBoxBooleanOperation";
            // The And/Or box is narrower than the 229-wide inputs above it.
            comboBoxBooleanOperation.Size = new Size(80, 21);

            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(tableLayoutPanelMain);
            Name = "FilteringViewWithNextBooleanOperationSelection";
            // This is only the starting size; AutoSize with GrowAndShrink changes it to fit the
            // table.
            Size = new Size(235, 128);
            // Layout is resumed without an immediate pass, and then each PerformLayout runs one
            // pass, the table first and this control after it.
            tableLayoutPanelMain.ResumeLayout(false);
            tableLayoutPanelMain.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
