/*
 * Shows a library folder's insert rules in a property grid for editing; OK writes them back to the
 * folder's configuration file and closes the dialog with OK.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.Extentions.InsertElements.ByCategory
{
    /// <summary>
    /// Edits the insert rules of a library folder; OK writes them back to its configuration file.
    /// </summary>
    public class ConfigureRulesForm : Form
    {
        private readonly string _libraryLocation;

        public ConfigureRulesForm(UIApplication uiApp, string formTitle, string libraryLocation)
        {
            _libraryLocation = libraryLocation;
            Text = formTitle;
            // Loaded from the default file name, or empty when the folder has none; the grid edits
            // this object directly.
            RulesConfiguration = RulesConfiguration.init(uiApp, libraryLocation, null);
            var propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = RulesConfiguration };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            // The file is written only when OK is clicked; closing the form any other way leaves
            // it unchanged.
            ok.Click += (sender, e) => RulesConfiguration.Save(_libraryLocation);
            Controls.Add(propertyGrid);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public RulesConfiguration RulesConfiguration { get; }
    }
}
