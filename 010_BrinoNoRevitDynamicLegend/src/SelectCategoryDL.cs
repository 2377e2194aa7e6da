/*
 * Category picker for the dynamic legend that gathers only categories the legend uses and
 * preselects the ones already chosen. GetAllCategories scans every document DocumentUtils returns
 * for the current one. It keeps elements whose category id is in the legend's set and records each
 * category once, by name.
 */
using System.Collections.Generic;
using System.Data;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using System.Linq;

namespace BrinoNo.Revit.DynamicLegend
{
    public class SelectCategoryDL : SelectCategoryForm
    {
        /// <summary>
        /// Table with a Name column. When it is null, SetDefaultItems changes no selection.
        /// </summary>
        private DataTable _selectedCategories;

        public SelectCategoryDL()
        {
        }

        public SelectCategoryDL(Document document, DataTable selectedCategories, bool multiColumn)
            : base(document, multiColumn)
        {
            _selectedCategories = selectedCategories;
        }


        public override void GetAllCategories()
        {
            HashSet<int> legendCategories = Legend.GetAllLegendCategories(_dbDocument);
            List<Document> elementDocuments = DocumentUtils.GetAllDocuments(_dbDocument);

            Dictionary<string, Category> linkedCategories = new Dictionary<string, Category>();
            _categories = new Dictionary<string, Category>();
            _elements = new List<Element>();

            foreach (Document document in elementDocuments)
            {
                FilteredElementCollector enColl = new FilteredElementCollector(document);
                IList<Element> elems = null;

                // The checkbox chooses between instances and element types. Both are limited to
                // view-independent elements.
                if (checkBoxModel.Checked)
                {
                    elems = enColl.WhereElementIsNotElementType().WhereElementIsViewIndependent().ToElements();
                }
                else
                {
                    elems = enColl.WhereElementIsElementType().WhereElementIsViewIndependent().ToElements();
                }

                foreach (Element element in elems)
                {
                    // Categories are keyed by name, so the first one met under a name wins. Every
                    // matching element is still added.
                    if (element != null && element.Category != null && legendCategories.Contains(element.Category.Id.IntegerValue))
                    {
                        if (!_categories.ContainsKey(element.Category.Name))
                        {
                            _categories.Add(element.Category.Name, element.Category);
                        }

                        _elements.Add(element);
                    }
                }
            }

            // Rebuilds the dictionary from the entries sorted by name.
            _categories = _categories.OrderBy(kv => kv.Key).ToDictionary(k=>k.Key, k=>k.Value);
        }

        protected override void SetDefaultItems()
        {
            if (_selectedCategories == null)
            {
                return;
            }

            for (int i = 0; i < listBoxCategories.Items.Count; i++)
            {
                string text = listBoxCategories.Items[i].ToString();

                // The text goes through SqlEncode before it is quoted into the filter expression.
                // The last filter stays set on DefaultView afterwards.
                _selectedCategories.DefaultView.RowFilter = "[Name]='" + DataSetUtilities.SqlEncode(text) + "'";
                // The item is selected only when exactly one row matches. Zero matches or a
                // duplicated name deselects it.
                if (_selectedCategories.DefaultView.Count == 1)
                {
                    listBoxCategories.SetSelected(i, true);
                }
                else
                {
                    listBoxCategories.SetSelected(i, false);
                }
            }
        }
    }
}
