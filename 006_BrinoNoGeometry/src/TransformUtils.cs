using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class TransformUtils
    {
        /// <summary>
        /// The transform of a family instance's geometry; identity for other elements.
        /// </summary>
        public static Transform GetInstanceTransform(Element element)
        {
            return (element as FamilyInstance)?.GetTransform() ?? Transform.Identity;
        }

        public static XYZ GetInstanceTransformOrigin(Element element)
        {
            return GetInstanceTransform(element).Origin;
        }

        /// <summary>
        /// Whether the two face the same way: equal bases, wherever their origins are.
        /// </summary>
        public static bool IsTwoTransformsEqual(Transform first, Transform second)
        {
            return first.BasisX.IsVectorsEqual(second.BasisX) && first.BasisY.IsVectorsEqual(second.BasisY) && first.BasisZ.IsVectorsEqual(second.BasisZ);
        }

        /// <summary>
        /// The transform carried by the other: the first applied, then the second.
        /// </summary>
        public static Transform TransformTransform(Transform transform, Transform by)
        {
            return new Transform(by)
            {
                Origin = by.OfPoint(transform.Origin),
                BasisX = by.OfVector(transform.BasisX),
                BasisY = by.OfVector(transform.BasisY),
                BasisZ = by.OfVector(transform.BasisZ)
            };
        }
    }
}
