// Stand-in for Revit's Autodesk.Revit.DB.ElementSet: a set of elements, e.g. those an external command reports back to Revit.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Keeps insertion order; Insert skips null and any element already held, either the same
    /// object or one with the same document and a valid, equal id.
    /// </summary>
    public class ElementSet : IEnumerable
    {
        private readonly List<Element> _elements = new List<Element>();

        public int Size => _elements.Count;

        public bool IsEmpty => _elements.Count == 0;

        public bool Insert(Element item)
        {
            if (item == null || Contains(item)) return false;
            _elements.Add(item);
            return true;
        }

        public bool Contains(Element item) => _elements.Exists(e => SameElement(e, item));

        public void Clear() { _elements.Clear(); }

        public IEnumerator GetEnumerator() => _elements.GetEnumerator();

        private static bool SameElement(Element a, Element b) =>
            ReferenceEquals(a, b) || (b != null && a.Document == b.Document && a.Id == b.Id && a.Id != ElementId.InvalidElementId);
    }
}
