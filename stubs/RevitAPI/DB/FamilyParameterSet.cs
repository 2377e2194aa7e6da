// Stand-in for Revit's Autodesk.Revit.DB.FamilyParameterSet: the parameters of a family document.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FamilyParameterSet : IEnumerable
    {
        private readonly List<FamilyParameter> _items;

        internal FamilyParameterSet(IEnumerable<FamilyParameter> items) { _items = new List<FamilyParameter>(items); }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Contains(FamilyParameter item) => _items.Contains(item);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
