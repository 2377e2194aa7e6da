// Stand-in for Revit's Autodesk.Revit.DB.Mechanical.Space: an MEP space bounded on its level, with volume and unbounded height.
namespace Autodesk.Revit.DB.Mechanical
{
    public class Space : SpatialElement
    {
        internal Space() { SetCategoryInternal(BuiltInCategory.OST_MEPSpaces); }

        public double UnboundedHeight => UnboundedHeightInternal;

        public double Volume => Area * UnboundedHeightInternal;

        public bool IsPointInSpace(XYZ point) => ContainsPoint(point, false);
    }
}
