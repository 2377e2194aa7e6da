// Stand-in for Revit's Autodesk.Revit.DB.ReferencePlane: a named vertical or free work plane between two points.
namespace Autodesk.Revit.DB
{
    public class ReferencePlane : Element
    {
        internal ReferencePlane(XYZ bubbleEnd, XYZ freeEnd, XYZ normal)
        {
            BubbleEnd = bubbleEnd;
            FreeEnd = freeEnd;
            Normal = normal.Normalize();
            SetCategoryInternal(BuiltInCategory.OST_CLines);
        }

        public XYZ BubbleEnd { get; }

        public XYZ FreeEnd { get; }

        public XYZ Normal { get; }

        public XYZ Direction => (FreeEnd - BubbleEnd).Normalize();

        public Plane GetPlane() => Plane.CreateByNormalAndOrigin(Normal, BubbleEnd);
    }
}
