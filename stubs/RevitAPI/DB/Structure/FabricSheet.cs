// Stand-in for Revit's Autodesk.Revit.DB.Structure.FabricSheet: a welded wire fabric sheet laid in a host element.
namespace Autodesk.Revit.DB.Structure
{
    public class FabricSheet : Element
    {
        internal FabricSheet() { }

        public ElementId HostId { get; internal set; } = ElementId.InvalidElementId;

        internal override bool DependsOn(ElementId id) => HostId == id;
    }
}
