using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions;

namespace BrinoNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// A dialog listing the categories of a document to pick from; checkBoxModel switches between
    /// placed elements and element types. Tools override GetAllCategories to choose the list and
    /// SetDefaultItems to preselect.
    /// </summary>
    public class SelectCategoryForm : Form
    {
        protected Document _dbDocument;
        protected Dictionary<string, Category> _categories = new Dictionary<string, Category>();
        protected List<Element> _elements = new List<Element>();
        protected CheckBox checkBoxModel;
        protected ListBox listBoxCategories;
        private Button _buttonOK;
        private Button _buttonCancel;

        public SelectCategoryForm()
        {
            Text = "Select categories";
            Size = new Size(360, 480);
            checkBoxModel = new CheckBox { Name = "checkBoxModel", Text = "Model elements", Checked = true, Dock = DockStyle.Top };
            listBoxCategories = new ListBox { Name = "listBoxCategories", Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended };
            _buttonOK = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK };
            _buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(_buttonCancel);
            buttons.Controls.Add(_buttonOK);
            Controls.Add(listBoxCategories);
            Controls.Add(checkBoxModel);
            Controls.Add(buttons);
            AcceptButton = _buttonOK;
            CancelButton = _buttonCancel;
            checkBoxModel.CheckedChanged += (s, e) => FillList();
        }

        public SelectCategoryForm(Document document, bool multiColumn) : this()
        {
            _dbDocument = document;
            listBoxCategories.MultiColumn = multiColumn;
            FillList();
        }

        public virtual void GetAllCategories()
        {
            _categories = new Dictionary<string, Category>();
            _elements = new List<Element>();
            if (_dbDocument == null)
                return;
            var collector = new FilteredElementCollector(_dbDocument);
            IEnumerable<Element> elements = checkBoxModel.Checked ? collector.WhereElementIsNotElementType() : collector.WhereElementIsElementType();
            foreach (Element element in elements.Where(e => e.Category != null))
            {
                if (!_categories.ContainsKey(element.Category.Name))
                    _categories.Add(element.Category.Name, element.Category);
                _elements.Add(element);
            }
        }

        protected virtual void SetDefaultItems()
        {
        }

        /// <summary>
        /// The categories whose names are selected in the list, by name.
        /// </summary>
        public Dictionary<string, Category> GetSelectedCategories()
        {
            return listBoxCategories.SelectedItems.Cast<object>().Select(o => o.ToString())
                .Where(_categories.ContainsKey)
                .ToDictionary(n => n, n => _categories[n]);
        }

        /// <summary>
        /// The collected elements of the selected categories.
        /// </summary>
        public List<ElementInfoCS> GetSelectedCategoriesElements()
        {
            HashSet<ElementId> ids = new HashSet<ElementId>(GetSelectedCategories().Values.Select(c => c.Id));
            return _elements.Where(e => e.Category != null && ids.Contains(e.Category.Id)).Select(e => new ElementInfoCS(e, true)).ToList();
        }

        private void FillList()
        {
            GetAllCategories();
            listBoxCategories.Items.Clear();
            foreach (string name in _categories.Keys)
                listBoxCategories.Items.Add(name);
            SetDefaultItems();
        }
    }
}
