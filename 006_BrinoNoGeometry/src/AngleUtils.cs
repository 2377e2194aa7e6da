using System;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class AngleUtils
    {
        /// <summary>
        /// The angle between the element's location line and the horizontal plane; 0 for elements
        /// placed by a point.
        /// </summary>
        public static double GetAngleWithHorizontalPlain(Element element)
        {
            Curve curve = element.GetLocationCurveCurve();
            if (curve == null)
            {
                return 0d;
            }
            XYZ vector = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            return Math.Asin(Math.Min(1d, Math.Abs(vector.Z) / vector.GetLength()));
        }
    }
}
