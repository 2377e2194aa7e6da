// Stand-in for Revit's Autodesk.Revit.DB.FaceArray: the faces of a solid.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FaceArray : IEnumerable
    {
        private readonly List<Face> _items = new List<Face>();

        public FaceArray() { }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public Face this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }


        public void Append(Face item) => _items.Add(item);

        public FaceArrayIterator ForwardIterator() => new FaceArrayIterator(_items);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
