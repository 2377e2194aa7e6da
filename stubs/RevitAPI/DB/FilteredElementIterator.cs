// Stand-in for Revit's Autodesk.Revit.DB.FilteredElementIterator: walks the elements a collector passes.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FilteredElementIterator : IEnumerator<Element>
    {
        private readonly List<Element> _elements;
        private int _index = -1;

        internal FilteredElementIterator(IEnumerable<Element> elements) { _elements = new List<Element>(elements); }

        public Element Current => _index >= 0 && _index < _elements.Count ? _elements[_index] : null;

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++_index < _elements.Count;

        public void Reset() => _index = -1;

        public void Dispose() { }
    }
}
