using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils.GeometryUtils
{
    public static class EdgeExtensionUtils
    {
        /// <summary>
        /// The edges of the element's solids as curves; with solidsWithVolumeOnly, the edges of
        /// empty solids are left out.
        /// </summary>
        public static List<Curve> GetEdgesAsCurves(Element element, bool solidsWithVolumeOnly)
        {
            var geometry = element?.get_Geometry(new Options());
            if (geometry == null)
            {
                return new List<Curve>();
            }
            return geometry.OfType<Solid>().Where(s => !solidsWithVolumeOnly || s.Volume > 0)
                .SelectMany(s => s.Edges.Cast<Edge>()).Select(e => e.AsCurve()).ToList();
        }
    }
}
