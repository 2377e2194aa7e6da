/*
 * Lets the user pick document categories in a grid dialog. GetOfferedCategories narrows the
 * document's categories by CategoryIds, excludedCategoryIds and the optional CheckElementCategory
 * handlers. Both PromptSelectCategory and SetSelectedCategories recompute that list, so the
 * handlers run again on each call. The public fields must be set before prompting, and the answer
 * ends up in SelectedCategories.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using BrinoNo.Revit.Extentions.Common.Forms;

namespace BrinoNo.Revit.Extentions.BID
{
    /// <summary>
    /// Asks the user for one or more categories of the document, offered from CategoryIds (all
    /// categories when empty), with PreselectedCategories ticked.
    /// </summary>
    public class ModifyElementsCategories
    {
        private readonly Document _document;

        public ModifyElementsCategories(Document document)
        {
            _document = document;
        }

        /// <summary>
        /// Compared with Id.IntegerValue; null or empty means no restriction.
        /// </summary>
        public HashSet<int> CategoryIds = new HashSet<int>();
        public bool MultiSelect;
        public List<Category> PreselectedCategories = new List<Category>();
        public List<Category> SelectedCategories = new List<Category>();
        /// <summary>
        /// Takes precedence over CategoryIds, so a category listed in both is left out.
        /// </summary>
        public List<int> excludedCategoryIds = new List<int>();

        /// <summary>
        /// Raised with an element of each offered category as sender; Cancel leaves the category out.
        /// </summary>
        public event CancelEventHandler CheckElementCategory;

        /// <summary>
        /// The categories the dialog offers, sorted by name.
        /// </summary>
        public List<Category> GetOfferedCategories()
        {
            return _document.Settings.Categories.Cast<Category>()
                .Where(c => CategoryIds == null || CategoryIds.Count == 0 || CategoryIds.Contains(c.Id.IntegerValue))
                .Where(c => excludedCategoryIds == null || !excludedCategoryIds.Contains(c.Id.IntegerValue))
                .Where(c => CheckElementCategory == null || IsCategoryAccepted(c))
                .OrderBy(c => c.Name)
                .ToList();
        }

        private bool IsCategoryAccepted(Category category)
        {
            // FirstElement gives null for a category with no non-type element, so handlers may
            // receive a null sender.
            Element element = new FilteredElementCollector(_document).OfCategoryId(category.Id).WhereElementIsNotElementType().FirstElement();
            var args = new CancelEventArgs();
            CheckElementCategory(element, args);
            return !args.Cancel;
        }

        public bool PromptSelectCategory()
        {
            var table = new DataTable();
            // The first column carries the Category object itself, so selected rows map back to it
            // without a lookup by name.
            table.Columns.Add("CategoryElement", typeof(Category));
            table.Columns.Add("Category");
            foreach (Category category in GetOfferedCategories())
                table.Rows.Add(category, category.Name);
            var form = new FormShowData(table.DefaultView, Ac.Mui.Localization.GetString("globalCaptionSelectCategories", "Select categories"),
                DataGridViewSelectionMode.FullRowSelect, new[] { false, true }, new[] { 10, 300 }, null);
            form.dataGrid.MultiSelect = MultiSelect;
            // Preselection runs after the form is shown, and rows match PreselectedCategories by
            // element Id rather than by reference.
            form.ShowDataAfterShown += (s, e) =>
            {
                foreach (DataGridViewRow row in form.dataGrid.Rows)
                    row.Selected = PreselectedCategories != null && PreselectedCategories.Any(c => c?.Id == (row.Cells["CategoryElement"].Value as Category)?.Id);
            };
            if (form.ShowDialog() != DialogResult.OK)
                return false;
            SetSelectedCategories(form.dataGrid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Cells["CategoryElement"].Value as Category));
            // Pressing OK with no row selected, or with only rows no longer offered, still returns
            // false.
            return SelectedCategories.Count > 0;
        }

        /// <summary>
        /// Takes the user's answer: only offered categories are kept, one when MultiSelect is off.
        /// </summary>
        public void SetSelectedCategories(IEnumerable<Category> categories)
        {
            HashSet<ElementId> offered = new HashSet<ElementId>(GetOfferedCategories().Select(c => c.Id));
            // Example: three offered categories chosen with MultiSelect off keep only the first in
            // the order given. Nulls and categories not offered are dropped before that.
            SelectedCategories = categories.Where(c => c != null && offered.Contains(c.Id)).Take(MultiSelect ? int.MaxValue : 1).ToList();
        }
    }
}
