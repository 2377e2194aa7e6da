// Stand-in for Revit's Autodesk.Revit.DB.ElementClassFilter: passes elements of a given class (or its subclasses).
using System;

namespace Autodesk.Revit.DB
{
    public class ElementClassFilter : ElementQuickFilter
    {
        public ElementClassFilter(Type type) : this(type, false) { }

        public ElementClassFilter(Type type, bool inverted) : base(inverted)
        {
            ElementClass = type ?? throw new ArgumentNullException(nameof(type));
        }

        public Type ElementClass { get; }

        internal override bool Passes(Element element) => ElementClass.IsInstanceOfType(element);
    }
}
