// Stand-in for Revit's Autodesk.Revit.DB.ViewPlan: a plan view (floor, ceiling, area or structural plan) cut at its level.
namespace Autodesk.Revit.DB
{
    public class ViewPlan : View
    {
        internal ViewPlan() { }

        public AreaScheme AreaScheme => Document?.GetElement(AreaSchemeId) as AreaScheme;

        internal ElementId AreaSchemeId { get; set; } = ElementId.InvalidElementId;

        public PlanViewRange GetViewRange() => new PlanViewRange(LevelId);

        /// <summary>
        /// A new plan of the type's family (floor, ceiling, area or structural) cut at the level,
        /// named after it.
        /// </summary>
        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
        {
            document.CheckModifiable();
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || !(document.GetElement(levelId) is Level level))
                throw new Autodesk.Revit.Exceptions.ArgumentException("A plan needs a view family type and a level.", nameof(viewFamilyTypeId));
            var plan = new ViewPlan { LevelId = levelId };
            plan.ViewType = type.ViewFamily == ViewFamily.CeilingPlan ? ViewType.CeilingPlan
                : type.ViewFamily == ViewFamily.AreaPlan ? ViewType.AreaPlan
                : type.ViewFamily == ViewFamily.StructuralPlan ? ViewType.EngineeringPlan : ViewType.FloorPlan;
            plan.SetTypeIdInternal(viewFamilyTypeId);
            string name = level.Name;
            for (int n = 1; System.Linq.Enumerable.Any(document.AllElements, e => e is View v && v.Name == name); n++) name = level.Name + " (" + n + ")";
            plan.SetNameInternal(name);
            return document.AddElement(plan);
        }
    }
}
