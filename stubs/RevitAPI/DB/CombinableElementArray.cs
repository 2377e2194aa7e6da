// Stand-in for Revit's Autodesk.Revit.DB.CombinableElementArray: the elements a geometry combination joins.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CombinableElementArray : IEnumerable
    {
        private readonly List<Element> _items = new List<Element>();

        public CombinableElementArray() { }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(Element item) => _items.Add(item);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
