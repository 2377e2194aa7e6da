// Stand-in for Revit's Autodesk.Revit.DB.ElementArray: an ordered list of elements (e.g. the walls joined at a wall's end).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementArray : IEnumerable
    {
        private readonly List<Element> _items = new List<Element>();

        public ElementArray() { }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public Element this[int index] => _items[index];

        public Element get_Item(int index) => _items[index];

        public void Append(Element item) => _items.Add(item);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
