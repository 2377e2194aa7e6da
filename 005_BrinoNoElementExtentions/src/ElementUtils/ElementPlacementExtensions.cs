using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// How an element is placed: along a curve or at a point, in a host or on a face.
    /// </summary>
    public static class ElementPlacementExtensions
    {
        public static bool IsFamilyCurveBased(this Element element) =>
            element is FamilyInstance && element.Location is LocationCurve;

        public static bool IsLineBasedElement(this Element element) =>
            (element.Location as LocationCurve)?.Curve is Line;

        public static bool IsPointBasedElement(this Element element) =>
            element.Location is LocationPoint;

        public static bool IsHosted(this Element element) =>
            HostUtils.GetHost(element) != null;

        /// <summary>
        /// A family instance placed at a point on a face of another element.
        /// </summary>
        public static bool IsPointFaceBasedDetail(this Element element) =>
            element is FamilyInstance familyInstance && familyInstance.IsPointBasedElement() && familyInstance.HostFace != null;

        public static bool IsColumn(this Element element) =>
            element.Category != null && (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Columns
                || element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralColumns);
    }
}
