// Stand-in for Revit's Autodesk.Revit.DB.ReferenceArray: an ordered list of references (the references of a dimension).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ReferenceArray : IEnumerable
    {
        private readonly List<Reference> _items = new List<Reference>();

        public ReferenceArray() { }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public Reference this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public Reference get_Item(int index) => _items[index];

        public void Append(Reference item) => _items.Add(item);

        public void Insert(Reference item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        internal List<Reference> Items => _items;
    }
}
