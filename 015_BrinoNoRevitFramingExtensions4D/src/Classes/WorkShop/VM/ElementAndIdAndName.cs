using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// An element of the document offered in a choice list, with its id and name.
    /// </summary>
    public class ElementAndIdAndName
    {
        public ElementAndIdAndName(Element element)
        {
            Element = element;
            Id = element.Id.IntegerValue;
            Name = element.Name;
        }

        public Element Element { get; }

        public int Id { get; }

        public string Name { get; }
    }
}
