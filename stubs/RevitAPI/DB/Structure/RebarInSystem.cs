// Stand-in for Revit's Autodesk.Revit.DB.Structure.RebarInSystem: reinforcement laid in a host element.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarInSystem : Element
    {
        internal RebarInSystem() { SetCategoryInternal(BuiltInCategory.OST_Rebar); }

        internal ElementId HostId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetHostId() => HostId;

        public XYZ Normal { get; internal set; } = XYZ.BasisZ;

        internal override bool DependsOn(ElementId id) => HostId == id;
    }
}
