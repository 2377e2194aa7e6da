using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// An element with the number it is given, as a number and as text.
    /// </summary>
    public class ElementAndNumber
    {
        public ElementAndNumber(Element element, int number)
        {
            Element = element;
            NumberInt = number;
            Number = number.ToString();
        }

        public Element Element { get; }

        public int NumberInt { get; set; }

        public string Number { get; set; }
    }

    /// <summary>
    /// Numbers elements from a start number in an order of its own.
    /// </summary>
    public interface INumberingStrategy
    {
        IEnumerable<ElementAndNumber> NumberElements(IEnumerable<Element> elements, int startNumber);
    }
}
