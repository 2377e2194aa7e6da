// Stand-in for Revit's Autodesk.Revit.DB.EdgeArrayArray: the edge loops of a face, the outer loop first.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArrayArray : IEnumerable
    {
        private readonly List<EdgeArray> _items = new List<EdgeArray>();

        public EdgeArrayArray() { }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public EdgeArray this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }


        public void Append(EdgeArray item) => _items.Add(item);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
