// Stand-in for Revit's Autodesk.Revit.DB.LinkElementId: an element of the host document (links are not modelled).
namespace Autodesk.Revit.DB
{
    public class LinkElementId
    {
        public LinkElementId(ElementId hostElementId)
        {
            HostElementId = hostElementId;
        }

        public ElementId HostElementId { get; }
    }
}
