// Stand-in for Revit's Autodesk.Revit.DB.Reference: a stable pointer to an element or a piece of its geometry.
namespace Autodesk.Revit.DB
{
    public class Reference
    {
        public Reference(Element element)
        {
            ElementId = element?.Id ?? throw new System.ArgumentNullException(nameof(element));
        }

        public ElementId ElementId { get; }
    }
}
