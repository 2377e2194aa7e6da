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
    }
}
