// Stand-in for Revit's Autodesk.Revit.DB.DimensionSegmentArray: the segments of a chained dimension, in order along its line.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DimensionSegmentArray : IEnumerable
    {
        private readonly List<DimensionSegment> _items;

        internal DimensionSegmentArray(List<DimensionSegment> items) { _items = items; }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public DimensionSegment this[int index] => _items[index];

        public DimensionSegment get_Item(int index) => _items[index];

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
