using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BrinoNo.Utilities
{
    public static class SolidUtilities
    {
        /// <summary>
        /// The solids of the geometry that show in the model, nested geometry included; empty
        /// solids (no faces) are left out.
        /// </summary>
        public static List<Solid> GetVisibleSolids(GeometryElement geometryElement)
        {
            List<Solid> solids = new List<Solid>();

            if (geometryElement == null)
            {
                return solids;
            }

            foreach (GeometryObject geometryObject in geometryElement)
            {
                if (geometryObject is Solid solid && solid.Faces.Size > 0)
                {
                    solids.Add(solid);
                }
                else if (geometryObject is GeometryElement nested)
                {
                    solids.AddRange(GetVisibleSolids(nested));
                }
            }

            return solids;
        }
    }
}
