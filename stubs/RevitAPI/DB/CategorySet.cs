// Stand-in for Revit's Autodesk.Revit.DB.CategorySet: a set of categories, e.g. the categories a parameter is bound to.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CategorySet : IEnumerable
    {
        private readonly List<Category> _categories = new List<Category>();

        public int Size => _categories.Count;

        public bool IsEmpty => _categories.Count == 0;

        public bool Insert(Category item)
        {
            if (item == null || Contains(item)) return false;
            _categories.Add(item);
            return true;
        }

        public bool Contains(Category item) => item != null && _categories.Exists(c => c.Id == item.Id);

        public void Clear() { _categories.Clear(); }

        public IEnumerator GetEnumerator() => _categories.GetEnumerator();
    }
}
