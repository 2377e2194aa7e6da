using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    /// <summary>
    /// Draws helper detail lines in a view to show where an element sits.
    /// </summary>
    public static class DrawUtils
    {
        /// <summary>
        /// Draws the element's bounding box in the view and a small cross at its location point.
        /// Needs an open transaction.
        /// </summary>
        public static List<DetailCurve> DrawLocPointAndBoundig(View view, Element element)
        {
            var result = new List<DetailCurve>();
            if (view == null || element == null)
                return result;
            Document document = view.Document;
            BoundingBoxXYZ box = element.get_BoundingBox(view);
            if (box != null)
            {
                XYZ a = new XYZ(box.Min.X, box.Min.Y, 0), b = new XYZ(box.Max.X, box.Min.Y, 0);
                XYZ c = new XYZ(box.Max.X, box.Max.Y, 0), d = new XYZ(box.Min.X, box.Max.Y, 0);
                foreach (var (start, end) in new[] { (a, b), (b, c), (c, d), (d, a) })
                {
                    Line line = LineUtils.NewLineBound(start, end);
                    if (line != null)
                        result.Add(document.Create.NewDetailCurve(view, line));
                }
            }
            if (element.Location is LocationPoint point)
            {
                double size = 0.01;
                XYZ p = point.Point;
                result.Add(document.Create.NewDetailCurve(view, Line.CreateBound(p - XYZ.BasisX * size, p + XYZ.BasisX * size)));
                result.Add(document.Create.NewDetailCurve(view, Line.CreateBound(p - XYZ.BasisY * size, p + XYZ.BasisY * size)));
            }
            return result;
        }

        /// <summary>
        /// Draws the curve as a model line on a sketch plane through it. Needs an open
        /// transaction.
        /// </summary>
        public static ModelCurve DrawLine(Document document, Curve curve)
        {
            XYZ start = curve.GetEndPoint(0);
            XYZ direction = (curve.GetEndPoint(1) - start).Normalize();
            XYZ normal = direction.CrossProduct(XYZ.BasisZ);
            if (normal.IsZeroLength())
                normal = direction.CrossProduct(XYZ.BasisX);
            Plane plane = Plane.CreateByNormalAndOrigin(normal.Normalize(), start);
            return document.Create.NewModelCurve(curve, SketchPlane.Create(document, plane));
        }
    }
}
