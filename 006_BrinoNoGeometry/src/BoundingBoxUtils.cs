using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class BoundingBoxUtils
    {
        public static BoundingBoxXYZ GetBoundingBox(this Element element, View view)
        {
            return element?.get_BoundingBox(view);
        }

        /// <summary>
        /// The box's outline in model coordinates; null for no box.
        /// </summary>
        public static Outline GetOutline(this BoundingBoxXYZ boundingBox)
        {
            if (boundingBox == null)
                return null;
            Transform t = boundingBox.Transform ?? Transform.Identity;
            return new Outline(t.OfPoint(boundingBox.Min), t.OfPoint(boundingBox.Max));
        }

        public static Outline GetOutline(Document document, XYZ min, XYZ max)
        {
            return new Outline(min, max);
        }

        public static Outline GetOutline(Element element)
        {
            return GetOutline(element.get_BoundingBox(null));
        }

        public static XYZ GetBoundingBoxMidPoint(BoundingBoxXYZ boundingBox) => (boundingBox.Min + boundingBox.Max) / 2.0;
    }
}
