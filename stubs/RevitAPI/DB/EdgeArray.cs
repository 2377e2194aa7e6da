// Stand-in for Revit's Autodesk.Revit.DB.EdgeArray: an ordered list of edges (a face's loop or a solid's edges).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArray : IEnumerable
    {
        private readonly List<Edge> _items = new List<Edge>();

        public EdgeArray() { }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public Edge this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }


        public void Append(Edge item) => _items.Add(item);

        public void Clear() => _items.Clear();

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
