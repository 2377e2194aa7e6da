// Stand-in for Revit's Autodesk.Revit.DB.Categories: the category table of a document, one Category per BuiltInCategory.
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public class Categories : CategoryNameMap
    {
        private readonly Document _document;

        internal Categories(Document document)
        {
            _document = document;
            foreach (BuiltInCategory bic in Enum.GetValues(typeof(BuiltInCategory)))
                if (bic != BuiltInCategory.INVALID) Items.Add(new Category(document, bic));
        }

        [IndexerName("ItemByBuiltInCategory")]
        public Category this[BuiltInCategory categoryId] => get_Item(categoryId);

        public Category get_Item(BuiltInCategory categoryId) => FindById(new ElementId(categoryId));

        public Category NewSubcategory(Category parentCategory, string name)
        {
            _document.CheckModifiable();
            if (parentCategory == null) throw new ArgumentNullException(nameof(parentCategory));
            if (parentCategory.SubCategories.Contains(name))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The subcategory name is already in use.", nameof(name));
            int id = Items.SelectMany(c => c.SubCategories.Items).Select(c => c.Id.IntegerValue).DefaultIfEmpty(0).Max();
            // Revit gives a new subcategory a fresh element id; this stub adds 1000000 to the
            // highest subcategory id so far, so the first is 1000000 and the second 2000000.
            var sub = new Category(_document, new ElementId(Math.Max(id, 0) + 1000000), name, parentCategory);
            parentCategory.SubCategories.Items.Add(sub);
            _document.RecordUndo(() => parentCategory.SubCategories.Items.Remove(sub));
            _document.AddElement(new GraphicsStyle(sub, GraphicsStyleType.Projection));
            _document.AddElement(new GraphicsStyle(sub, GraphicsStyleType.Cut));
            return sub;
        }

        internal Category FindById(ElementId id)
        {
            if (id == null) return null;
            return Items.FirstOrDefault(c => c.Id == id)
                ?? Items.SelectMany(c => c.SubCategories.Items).FirstOrDefault(c => c.Id == id);
        }
    }
}
