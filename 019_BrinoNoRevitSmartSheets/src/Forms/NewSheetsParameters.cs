using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.Revit.Extentions.Common.Forms;
using BrinoNo.Revit.SmartSheets.Classes;
using Ac.Mui;

namespace BrinoNo.Revit.SmartSheets.Forms
{
    /// <summary>
    /// Shows the sheets just made from a template in a browser, where their numbers, names and
    /// other values can still be changed, before the views are placed on them.
    /// </summary>
    public class NewSheetsParameters : Form
    {
        public ElementBrowser elementBrowser;
        private readonly UIApplication _uiApp;

        public NewSheetsParameters(UIApplication uiApp, SheetGeneratorInfo config, List<ElementInfoCS> newSheets)
        {
            _uiApp = uiApp;
            Text = Localization.GetString("NewSheetsParameters") + (config.Template != null ? " - " + config.Template.DisplayName : string.Empty);
            Size = new Size(800, 420);
            StartPosition = FormStartPosition.CenterScreen;
            elementBrowser = new ElementBrowser { Dock = DockStyle.Fill };
            Controls.Add(elementBrowser);
            DialogButtons.Add(this);
        }

        public DialogResult ShowDialog(List<Document> allDocuments, List<ElementInfoCS> newSheets, HashSet<ElementInfoCS> selectedSheets)
        {
            if (!FormManageSheeets.ShowElements(elementBrowser, _uiApp, allDocuments, newSheets, selectedSheets))
                return DialogResult.Cancel;
            return base.ShowDialog();
        }
    }
}
