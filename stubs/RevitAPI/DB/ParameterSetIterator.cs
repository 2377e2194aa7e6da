// Stand-in for Revit's Autodesk.Revit.DB.ParameterSetIterator: a forward iterator over a ParameterSet.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ParameterSetIterator : IEnumerator
    {
        private readonly List<Parameter> _items;
        private int _index = -1;

        internal ParameterSetIterator(List<Parameter> items) { _items = new List<Parameter>(items); }

        public object Current => _index >= 0 && _index < _items.Count ? _items[_index] : null;

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;
    }
}
