// Stand-in for Revit's Autodesk.Revit.DB.Architecture.StairsRun: a run of a stair along its walk path.
namespace Autodesk.Revit.DB.Architecture
{
    public class StairsRun : Element
    {
        internal StairsRun() { }

        internal ElementId StairsId { get; set; } = ElementId.InvalidElementId;

        internal CurveLoop Path { get; set; } = new CurveLoop();

        public CurveLoop GetStairsPath() => Path;

        internal override bool DependsOn(ElementId id) => StairsId == id;
    }
}
