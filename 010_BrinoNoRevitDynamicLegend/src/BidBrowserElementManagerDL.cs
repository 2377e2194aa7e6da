using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.Common.Controls;

namespace BrinoNo.Revit.DynamicLegend
{
    /// <summary>
    /// The grid menu of the legend browser: shows the elements of the picked rows in the model.
    /// </summary>
    public class BidBrowserElementManagerDL
    {
        private readonly BidBrowser _bidBrowser;
        private readonly string _elementColumnName;
        private readonly UIApplication _uiApp;
        private readonly System.Windows.Forms.Panel _dynamicSection;

        public BidBrowserElementManagerDL(BidBrowser bidBrowser, string elementColumnName, UIApplication uiApp, System.Windows.Forms.Panel dynamicSection)
        {
            _bidBrowser = bidBrowser;
            _elementColumnName = elementColumnName;
            _uiApp = uiApp;
            _dynamicSection = dynamicSection;
        }

        public void GenerateMenuDl()
        {
            // Each call adds another item, so call it once per menu.
            var item = new ToolStripMenuItem(Ac.Mui.Localization.GetString("menuItemSelectInModel", "Select in Model")) { Name = "menuItemSelectInModel" };
            item.Click += (s, e) => SelectRowsElementsInModel();
            _bidBrowser.GridContextMenu.Items.Add(item);
        }

        /// <summary>
        /// Selects in the active document the placed elements of the types of the picked rows.
        /// </summary>
        public List<ElementId> SelectRowsElementsInModel()
        {
            Document document = _uiApp?.ActiveUIDocument?.Document;
            if (document == null)
                return new List<ElementId>();
            var typeIds = new HashSet<ElementId>();
            foreach (DataGridViewRow row in _bidBrowser.dataGridView.SelectedRows)
            {
                Element element = ((row.DataBoundItem as DataRowView)?.Row[_elementColumnName] as ElementInfoCS)?.Element;
                // Rows whose element belongs to another document are skipped, since those ids mean
                // nothing here.
                if (element != null && element.Document == document)
                    typeIds.Add(element is ElementType ? element.Id : element.GetTypeId());
            }
            // A type row stands for itself and an instance row for its type. Every placed instance
            // of those types is then picked, not only the listed ones.
            List<ElementId> ids = new FilteredElementCollector(document).WhereElementIsNotElementType()
                .Where(e => typeIds.Contains(e.GetTypeId())).Select(e => e.Id).ToList();
            // Replaces the current selection. With no active document the selection stays as it
            // was.
            _uiApp.ActiveUIDocument.Selection.SetElementIds(ids);
            return ids;
        }
    }
}
