// Stand-in for Revit's Autodesk.Revit.DB.Opening: a cut in a host (wall, floor, roof) without a family.
namespace Autodesk.Revit.DB
{
    public class Opening : Element
    {
        internal Opening() { }

        public Element Host => Document?.GetElement(HostId);

        internal ElementId HostId { get; set; } = ElementId.InvalidElementId;

        internal override bool DependsOn(ElementId id) => HostId == id;
    }
}
