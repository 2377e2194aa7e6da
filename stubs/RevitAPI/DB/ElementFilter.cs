// Stand-in for Revit's Autodesk.Revit.DB.ElementFilter: a test that an element passes or fails.
using System;

namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter : IDisposable
    {
        internal ElementFilter(bool inverted) { Inverted = inverted; }

        public bool Inverted { get; }

        public bool PassesFilter(Element element) => element != null && Passes(element) != Inverted;

        public void Dispose() { }

        internal abstract bool Passes(Element element);
    }
}
