// Stand-in for Revit's Autodesk.Revit.DB.ViewPlan: a plan view (floor, ceiling, area or structural plan) cut at its level.
namespace Autodesk.Revit.DB
{
    public class ViewPlan : View
    {
        internal ViewPlan() { }

        public AreaScheme AreaScheme { get; internal set; }

        public PlanViewRange GetViewRange() => new PlanViewRange(LevelId);
    }
}
