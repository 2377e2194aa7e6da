// Stand-in for Revit's Autodesk.Revit.DB.CategoryNameMap: categories by name.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public class CategoryNameMap : IEnumerable<Category>
    {
        internal readonly List<Category> Items = new List<Category>();

        public CategoryNameMap() { }

        public int Size => Items.Count;

        public bool IsEmpty => Items.Count == 0;

        public bool Contains(string key) => Find(key) != null;

        [IndexerName("ItemByName")]
        public Category this[string key] => get_Item(key);

        public Category get_Item(string key)
        {
            Category category = Find(key);
            if (category == null) throw new Autodesk.Revit.Exceptions.ArgumentException("No category of that name.", nameof(key));
            return category;
        }

        public bool Insert(string key, Category item)
        {
            if (item == null || Contains(key)) return false;
            // The key only guards against duplicates; the item is then found by its own Name,
            // whereas Revit's map stores it under the key.
            Items.Add(item);
            return true;
        }

        public void Clear() => Items.Clear();

        public IEnumerator<Category> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private Category Find(string key) => Items.FirstOrDefault(c => c.Name == key);
    }
}
