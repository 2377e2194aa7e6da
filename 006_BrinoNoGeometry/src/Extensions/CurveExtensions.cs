using Autodesk.Revit.DB;

namespace BrinoNo.Geometry.Extensions
{
    public static class CurveExtensions
    {
        /// <summary>
        /// Unit direction from the start to the end of the curve (a line's own direction).
        /// </summary>
        public static XYZ Direction(this Curve curve)
        {
            if (curve is Line line)
                return line.Direction;

            return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
        }

        public static XYZ MiddlePoint(this Curve curve)
        {
            return curve.Evaluate(0.5, true);
        }
    }
}
