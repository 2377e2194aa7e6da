/*
 * Pairs one point with one wall in a mutable holder whose two properties read and write the
 * backing fields directly.
 */
using Autodesk.Revit;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartDimensions.Core
{
    public class XYZAndWall
    {
        private Autodesk.Revit.DB.XYZ _point;

        private Wall _wall;

        public XYZ Point
        {
            get
            {
                return _point;
            }
            set
            {
                _point = value;
            }
        }

        public Wall Wall
        {
            get
            {
                return _wall;
            }
            set
            {
                _wall = value;
            }
        }

        /// <summary>
        /// Leaves both Point and Wall null until they are set.
        /// </summary>
        public XYZAndWall()
        {
        }

        /// <summary>
        /// Stores the given references as they are, with no null checks.
        /// </summary>
        public XYZAndWall(XYZ point, Wall wall)
        {
            _point = point;
            _wall = wall;
        }
    }
}
