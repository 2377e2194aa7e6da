using System.Data;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.VB
{
    public static class MyCategories
    {
        /// <summary>
        /// The categories (Id, Name) whose families can be inserted: model categories that are not
        /// annotation or analytical (none with empty, which callers fill themselves), with tags when
        /// annotations is set.
        /// </summary>
        public static DataTable GetCategories4ElementInsert(Document document, bool annotations, bool empty)
        {
            var table = new DataTable("Categories");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name");
            if (empty)
            {
                return table;
            }
            foreach (Category category in document.Settings.Categories)
            {
                if (category.CategoryType == CategoryType.Model || (annotations && category.CategoryType == CategoryType.Annotation))
                {
                    table.Rows.Add(category.Id.IntegerValue, category.Name);
                }
            }
            return table;
        }
    }
}
