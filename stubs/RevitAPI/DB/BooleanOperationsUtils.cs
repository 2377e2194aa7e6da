// Stand-in for Revit's Autodesk.Revit.DB.BooleanOperationsUtils: Boolean operations on solids; the stand-in unites solids that do not overlap.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class BooleanOperationsUtils
    {
        public static Solid ExecuteBooleanOperation(Solid solid0, Solid solid1, BooleanOperationsType booleanType)
        {
            if (solid0 == null || solid1 == null) throw new System.ArgumentNullException(solid0 == null ? nameof(solid0) : nameof(solid1));
            // Revit runs all three operations on any solids; this stub throws for difference,
            // intersection and solids whose bounding boxes overlap.
            if (booleanType != BooleanOperationsType.Union || Overlap(solid0, solid1))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The stand-in unites only solids that do not overlap.");
            return new Solid(solid0.Faces.Cast<PlanarFace>().Concat(solid1.Faces.Cast<PlanarFace>()).Select(f => new PlanarFace(f.Vertices)));
        }

        private static bool Overlap(Solid a, Solid b)
        {
            var pa = a.Faces.Cast<PlanarFace>().SelectMany(f => f.Vertices).ToList();
            var pb = b.Faces.Cast<PlanarFace>().SelectMany(f => f.Vertices).ToList();
            return pa.Min(p => p.X) < pb.Max(p => p.X) && pb.Min(p => p.X) < pa.Max(p => p.X)
                && pa.Min(p => p.Y) < pb.Max(p => p.Y) && pb.Min(p => p.Y) < pa.Max(p => p.Y)
                && pa.Min(p => p.Z) < pb.Max(p => p.Z) && pb.Min(p => p.Z) < pa.Max(p => p.Z);
        }
    }
}
