// Stand-in for Revit's Autodesk.Revit.DB.ParameterSet: the parameters of an element.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ParameterSet : IEnumerable
    {
        private readonly List<Parameter> _items = new List<Parameter>();

        public ParameterSet() { }

        internal ParameterSet(IEnumerable<Parameter> parameters) { _items.AddRange(parameters); }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Insert(Parameter item)
        {
            if (item == null || _items.Contains(item)) return false;
            _items.Add(item);
            return true;
        }

        public bool Contains(Parameter item) => _items.Contains(item);

        public void Clear() => _items.Clear();

        public ParameterSetIterator ForwardIterator() => new ParameterSetIterator(_items);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
