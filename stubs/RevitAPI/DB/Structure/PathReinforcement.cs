// Stand-in for Revit's Autodesk.Revit.DB.Structure.PathReinforcement: reinforcement laid in a host element.
namespace Autodesk.Revit.DB.Structure
{
    public class PathReinforcement : Element
    {
        internal PathReinforcement() { SetCategoryInternal(BuiltInCategory.OST_Rebar); }

        internal ElementId HostId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetHostId() => HostId;

        internal override bool DependsOn(ElementId id) => HostId == id;
    }
}
