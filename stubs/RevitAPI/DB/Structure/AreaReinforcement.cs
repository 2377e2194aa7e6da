// Stand-in for Revit's Autodesk.Revit.DB.Structure.AreaReinforcement: reinforcement laid in a host element.
namespace Autodesk.Revit.DB.Structure
{
    public class AreaReinforcement : Element
    {
        internal AreaReinforcement() { SetCategoryInternal(BuiltInCategory.OST_Rebar); }

        internal ElementId HostId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetHostId() => HostId;

        internal override bool DependsOn(ElementId id) => HostId == id;
    }
}
