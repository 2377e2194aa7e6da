/*
 * Shows the tool settings from ToolSettings.GetConfig in a property grid dialog and persists them
 * only when the user presses OK. FormToolSettings is a plain Windows Forms dialog built entirely
 * in code. Its grid edits the settings object directly, and its two buttons close it with OK or
 * Cancel.
 */
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// Edits the tool settings, among them how assemblies and their copies are kept up to date;
    /// OK keeps them for the tools started next.
    /// </summary>
    public class cShowToolConfig : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            var settings = ToolSettings.GetConfig();
            // The grid writes edits straight into the settings object. On Cancel nothing is
            // persisted, but edits already made stay on this in-memory object.
            using (var form = new FormToolSettings(Localization.GetString("cDynamicAssembliesUpdate"), settings))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return Result.Cancelled;
                }
            }
            // The form has been disposed by now, but the settings object is still held here.
            settings.Persist();
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// A dialog listing the settings' properties to edit.
    /// </summary>
    public class FormToolSettings : Form
    {
        /// <summary>
        /// Public, so code holding the form can reach the grid.
        /// </summary>
        public PropertyGrid propertyGrid;

        public FormToolSettings(string caption, object settings)
        {
            Text = caption;
            // The dialog opens at 480 by 640 pixels, centred on its parent.
            Size = new System.Drawing.Size(480, 640);
            StartPosition = FormStartPosition.CenterParent;
            propertyGrid = new PropertyGrid { Name = "propertyGrid", Dock = DockStyle.Fill, SelectedObject = settings };
            // Giving each button a DialogResult makes a click close the dialog with that result,
            // which ShowDialog then returns.
            var buttonOK = new Button { Name = "buttonOK", Text = Localization.GetString("buttonOK", "OK"), DialogResult = DialogResult.OK };
            var buttonCancel = new Button { Name = "buttonCancel", Text = Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // With right-to-left flow the control added first sits rightmost, so Cancel ends up on
            // the right and OK on its left.
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            // The fill-docked grid is added before the bottom panel. The panel therefore gets its
            // space first and the grid fills the rest without covering it.
            Controls.Add(propertyGrid);
            Controls.Add(buttons);
            // Enter presses OK and Escape presses Cancel.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }
    }
}
