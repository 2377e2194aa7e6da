using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions;
using BrinoNo.Global;
using BrinoNo.Revit.Extentions.Common.Interfaces;

namespace BrinoNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// A browser of elements with the buttons of its controller beside the grid. A controller
    /// action that ends with ExitCode EC_NORMAL closes the dialog as OK, so its work is kept.
    /// </summary>
    public class FormModifyElementsGroupingByParameters : Form
    {
        public ElementBrowser elementBrowser;
        public FormExitCodes ExitCode = FormExitCodes.None;
        private readonly UIApplication _uiApp;
        private readonly ElementInfoControler4SelectedParameters _controller;

        public FormModifyElementsGroupingByParameters(UIApplication uiApp, string caption, ElementInfoControler4SelectedParameters controller)
        {
            _uiApp = uiApp;
            _controller = controller;
            Text = caption;
            Size = new Size(900, 520);
            StartPosition = FormStartPosition.CenterScreen;
            elementBrowser = new ElementBrowser { Dock = DockStyle.Fill, Controler = controller };
            Controls.Add(elementBrowser);
            Forms.DialogButtons.Add(this);
            FormClosing += (s, e) =>
            {
                if (ExitCode == FormExitCodes.EC_NORMAL)
                    DialogResult = DialogResult.OK;
            };
        }

        public ElementBrowser GetElementBrowser() => elementBrowser;

        public DialogResult ShowDialog(List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            elementBrowser.Init(_controller.ParametersFileName);
            if (!elementBrowser.InitNew(_uiApp, allDocuments, elements, selectedElements))
                return DialogResult.Cancel;
            elementBrowser.ShowAllColumnsIfNoneSelected();
            elementBrowser.AddSideColumn();
            (_controller as IFormModifyElementsGroupingByParametersController)?.InitController(ref elementBrowser);
            Ac.Mui.Localization.SetControlsText(this);
            return base.ShowDialog();
        }

        public DialogResult ShowDialog(bool refreshData) => base.ShowDialog();
    }
}
