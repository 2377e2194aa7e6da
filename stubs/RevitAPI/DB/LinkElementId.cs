// Stand-in for Revit's Autodesk.Revit.DB.LinkElementId: an element of this document or of a linked one.
namespace Autodesk.Revit.DB
{
    public class LinkElementId
    {
        public LinkElementId(ElementId hostElementId) { HostElementId = hostElementId; }

        public ElementId HostElementId { get; }
    }
}
