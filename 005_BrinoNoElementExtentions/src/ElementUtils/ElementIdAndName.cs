using System;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// An element's id with the name it is listed by.
    /// </summary>
    public class ElementIdAndName
    {
        public ElementIdAndName(ElementId id, string name)
        {
            Id = id;
            Name = name;
        }

        public ElementIdAndName(Element element, Func<Element, string> name) : this(element.Id, name(element))
        {
        }

        public ElementId Id { get; }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
