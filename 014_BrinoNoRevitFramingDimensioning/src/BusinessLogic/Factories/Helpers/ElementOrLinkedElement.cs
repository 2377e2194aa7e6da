using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers
{
    /// <summary>
    /// An element with the document it is seen from; the transform takes its coordinates to that
    /// document's.
    /// </summary>
    public class ElementOrLinkedElement
    {
        public ElementOrLinkedElement(Element element, Document document)
        {
            Element = element;
            Document = document;
        }

        public Element Element { get; }

        public Document Document { get; }

        public Transform Transform => Transform.Identity;
    }
}
