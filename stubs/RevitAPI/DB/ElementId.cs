// Stand-in for Revit's Autodesk.Revit.DB.ElementId: the integer id of an element, category or built-in parameter.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Equality, hashing and ordering all use the integer value alone, so ids made separately with
    /// the same number are equal; Value only widens that integer to long.
    /// </summary>
    public class ElementId : IEquatable<ElementId>, IComparable<ElementId>
    {
        public static ElementId InvalidElementId => new ElementId(-1);

        public ElementId(int id) { IntegerValue = id; }
        public ElementId(BuiltInCategory id) { IntegerValue = (int)id; }
        public ElementId(BuiltInParameter id) { IntegerValue = (int)id; }

        public int IntegerValue { get; }
        public long Value => IntegerValue;

        public bool Equals(ElementId other) => !ReferenceEquals(other, null) && other.IntegerValue == IntegerValue;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => IntegerValue;
        public int Compare(ElementId id) => CompareTo(id);
        public int CompareTo(ElementId other) => ReferenceEquals(other, null) ? 1 : IntegerValue.CompareTo(other.IntegerValue);
        public override string ToString() => IntegerValue.ToString();

        public static bool operator ==(ElementId a, ElementId b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return a.IntegerValue == b.IntegerValue;
        }
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
        public static bool operator <(ElementId a, ElementId b) => a.IntegerValue < b.IntegerValue;
        public static bool operator >(ElementId a, ElementId b) => a.IntegerValue > b.IntegerValue;
        public static bool operator <=(ElementId a, ElementId b) => a.IntegerValue <= b.IntegerValue;
        public static bool operator >=(ElementId a, ElementId b) => a.IntegerValue >= b.IntegerValue;
    }
}
