// Stand-in for Revit's Autodesk.Revit.DB.ViewPlan: a plan view (floor, ceiling, area or structural plan) cut at its level.
namespace Autodesk.Revit.DB
{
    public class ViewPlan : View
    {
        internal ViewPlan() { }

        public AreaScheme AreaScheme { get; internal set; }

        public PlanViewRange GetViewRange() => new PlanViewRange(LevelId);

        /// <summary>
        /// A plan of the level, looking down, named after the level (with a number when taken).
        /// </summary>
        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
        {
            CheckType(document, viewFamilyTypeId, ViewFamily.FloorPlan, ViewFamily.CeilingPlan, ViewFamily.StructuralPlan);
            if (!(document.GetElement(levelId) is Level level))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The id is not a level.", nameof(levelId));
            var view = new ViewPlan { LevelId = levelId };
            view.SetTypeIdInternal(viewFamilyTypeId);
            view.Orient(new XYZ(0, 0, level.ProjectElevation), XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);
            view.SetNameInternal(NextName(document, level.Name));
            return document.AddElement(view);
        }
    }
}
