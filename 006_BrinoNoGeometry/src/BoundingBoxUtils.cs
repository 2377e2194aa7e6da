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
        /// A copy of the box, with a copy of its transform.
        /// </summary>
        public static BoundingBoxXYZ Clone(this BoundingBoxXYZ boundingBox)
        {
            return new BoundingBoxXYZ { Min = boundingBox.Min, Max = boundingBox.Max, Transform = new Transform(boundingBox.Transform), Enabled = boundingBox.Enabled };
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

        /// <summary>
        /// Puts the smaller coordinates in min and the larger in max.
        /// </summary>
        public static void FixBBoxMinMax(ref XYZ min, ref XYZ max)
        {
            XYZ low = new XYZ(System.Math.Min(min.X, max.X), System.Math.Min(min.Y, max.Y), System.Math.Min(min.Z, max.Z));
            max = new XYZ(System.Math.Max(min.X, max.X), System.Math.Max(min.Y, max.Y), System.Math.Max(min.Z, max.Z));
            min = low;
        }

        public static Outline GetBoxOutline(Viewport viewport) => viewport.GetBoxOutline();

        /// <summary>
        /// The upper-left corner of the element's box in the view; null for no box.
        /// </summary>
        public static XYZ GetBoundingBoxUpperLeftPoint(Element element, View view)
        {
            BoundingBoxXYZ box = element?.get_BoundingBox(view);
            return box == null ? null : new XYZ(box.Min.X, box.Max.Y, box.Min.Z);
        }

        public static XYZ GetBoundingBoxMidPoint(BoundingBoxXYZ boundingBox) => (boundingBox.Min + boundingBox.Max) / 2.0;
    }
}
