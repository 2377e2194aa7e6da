/*
 * Static checks for whether two points match along one axis. Each copies the chosen coordinate
 * into otherwise-zero vectors and compares them with XYZ.IsAlmostEqualTo, so Revit's default
 * tolerance applies.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartDimensions.Common
{
    class GeometryHellper
    {
        public static bool IsXEqual(XYZ _startPoint, XYZ _endPoint)
        {
            // Example: (1,5,0) and (1,9,3) both reduce to (1,0,0), so IsXEqual returns true even
            // though Y and Z differ.
            XYZ b = new XYZ(_startPoint.X, 0, 0);
            XYZ a = new XYZ(_endPoint.X, 0, 0);

            if (b.IsAlmostEqualTo(a))
            {
                return true;
            }
            return false;
        }

        public static bool IsYEqual(XYZ _startPoint, XYZ _endPoint)
        {
            XYZ b = new XYZ(0, _startPoint.Y, 0);
            XYZ a = new XYZ(0, _endPoint.Y, 0);

            if (b.IsAlmostEqualTo(a))
            {
                return true;
            }
            return false;
        }

        public static bool IsZEqual(XYZ _startPoint, XYZ _endPoint)
        {
            XYZ b = new XYZ(0, 0, _startPoint.Z);
            XYZ a = new XYZ(0, 0, _endPoint.Z);

            if (b.IsAlmostEqualTo(a))
            {
                return true;
            }
            return false;
        }

    }
}
