/*
 * Holds the six planes that bound an element and builds them for an assembly from its bounding
 * box. Front and Back are across Y, Left and Right across X, and Top and Bottom across Z.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.WorkshopDrawings.Model
{
    /// <summary>
    /// The six planes that bound an element or assembly.
    /// </summary>
    public class SixBoundingPlanes
    {
        public SixBoundingPlanes(Plane front, Plane back, Plane left, Plane right, Plane top, Plane bottom)
        {
            Front = front;
            Back = back;
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public Plane Front { get; }

        public Plane Back { get; }

        public Plane Left { get; }

        public Plane Right { get; }

        public Plane Top { get; }

        public Plane Bottom { get; }

        /// <summary>
        /// The faces of the box of the assembly's members, facing outwards; null for an assembly
        /// without a box.
        /// </summary>
        public static SixBoundingPlanes GetBoundingPlanesOfAssemblie(AssemblyInstance assembly)
        {
            // Passing null asks for the model bounding box rather than one tied to a view.
            BoundingBoxXYZ box = assembly?.get_BoundingBox(null);
            if (box == null)
                return null;
            // Box corners are moved into model coordinates. Example: min (0,0,0) and max (2,3,1)
            // give Front y=0 facing -Y, Back y=3 facing +Y, Left x=0, Right x=2, Bottom z=0 and
            // Top z=1.
            XYZ min = box.Transform.OfPoint(box.Min), max = box.Transform.OfPoint(box.Max);
            return new SixBoundingPlanes(Plane.CreateByNormalAndOrigin(XYZ.BasisY.Negate(), min), Plane.CreateByNormalAndOrigin(XYZ.BasisY, max),
                Plane.CreateByNormalAndOrigin(XYZ.BasisX.Negate(), min), Plane.CreateByNormalAndOrigin(XYZ.BasisX, max),
                Plane.CreateByNormalAndOrigin(XYZ.BasisZ, max), Plane.CreateByNormalAndOrigin(XYZ.BasisZ.Negate(), min));
        }

        /// <summary>
        /// Listed in constructor order.
        /// </summary>
        public List<Plane> GetAllPlanes()
        {
            return new List<Plane> { Front, Back, Left, Right, Top, Bottom };
        }
    }
}
