using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public static class BlockingUpdater
    {
        /// <summary>
        /// The normal of the plane a stud's end cuts are seen in: the plane along the stud and
        /// across its face, i.e. the facing direction made square to the stud.
        /// </summary>
        public static XYZ GetStudSlopesMeasuringPlaneNormal(XYZ studDirection, XYZ studFacing)
        {
            XYZ direction = studDirection.Normalize();
            return (studFacing - direction * studFacing.DotProduct(direction)).Normalize();
        }

        /// <summary>
        /// The angle (radians, -pi/2 to pi/2) of a cut along the given direction, measured in that
        /// plane from the square cut of the stud; 0 for a square cut.
        /// </summary>
        public static double GetStudSlopeNewWay(XYZ studDirection, XYZ studFacing, XYZ cutDirection)
        {
            XYZ direction = studDirection.Normalize();
            XYZ square = GetStudSlopesMeasuringPlaneNormal(studDirection, studFacing).CrossProduct(direction);
            double angle = System.Math.Atan2(cutDirection.DotProduct(direction), cutDirection.DotProduct(square));
            if (angle > System.Math.PI / 2) angle -= System.Math.PI;
            if (angle <= -System.Math.PI / 2) angle += System.Math.PI;
            return angle;
        }
    }
}
