/*
 * Lays out the configuration row as one non-wrapping FlowLayoutPanel that sizes itself to its
 * contents. The combo box and buttons are public fields so the owning form can fill the list and
 * attach handlers.
 */
using System.Drawing;
using System.Windows.Forms;
using Ac.Mui;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls
{
    /// <summary>
    /// The configuration row of the sort-mark form: the list of saved configurations and the
    /// Save, Save As, Rename and Delete buttons. The owning form handles the buttons.
    /// </summary>
    public class SMConfigurationControl : UserControl
    {
        public ComboBox comboBoxConfigurations;
        public Button buttonSave;
        public Button buttonSaveAs;
        public Button buttonRename;
        public Button buttonDelete;

        public SMConfigurationControl()
        {
            // DropDownList allows picking only from the listed configurations, not typing a name.
            comboBoxConfigurations = new ComboBox { Name = "comboBoxConfigurations", DropDownStyle = ComboBoxStyle.DropDownList, Width = 260, Margin = new Padding(0, 2, 3, 0) };
            buttonSave = NewButton("buttonSave", Localization.GetString("buttonSave", "Save"));
            buttonSaveAs = NewButton("buttonSaveAs", Localization.GetString("buttonSaveAs", "Save As"));
            buttonRename = NewButton("buttonRename", Localization.GetString("buttonRename", "Rename"));
            buttonDelete = NewButton("buttonDelete", Localization.GetString("buttonDelete", "Delete"));
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false };
            panel.Controls.AddRange(new Control[] { comboBoxConfigurations, buttonSave, buttonSaveAs, buttonRename, buttonDelete });
            Controls.Add(panel);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Name = "SMConfigurationControl";
            // Starting size only; AutoSize with GrowAndShrink resizes the control to the panel.
            Size = new Size(616, 27);
        }

        /// <summary>
        /// Shared button setup: sized to its caption, with a small left gap.
        /// </summary>
        private static Button NewButton(string name, string text)
        {
            return new Button { Name = name, Text = text, AutoSize = true, Margin = new Padding(3, 0, 0, 0) };
        }
    }
}
