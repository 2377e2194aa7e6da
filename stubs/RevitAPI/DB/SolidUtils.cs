// Stand-in for Revit's Autodesk.Revit.DB.SolidUtils: copies of solids, moved or not.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class SolidUtils
    {
        public static Solid Clone(Solid solid) => CreateTransformed(solid, Transform.Identity);

        public static Solid CreateTransformed(Solid solid, Transform inputTransform)
        {
            if (solid == null) throw new System.ArgumentNullException(nameof(solid));
            // Any transform is applied here; Revit accepts only conformal ones.
            return new Solid(solid.Faces.Cast<PlanarFace>()
                .Select(f => new PlanarFace(f.Vertices.Select(inputTransform.OfPoint).ToList()))
                .ToList());
        }
    }
}
