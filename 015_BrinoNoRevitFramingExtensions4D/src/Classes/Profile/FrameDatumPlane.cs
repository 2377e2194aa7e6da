using Autodesk.Revit.DB;
using BrinoNo.CompoundStructureExtensions.Utilities;
using BrinoNo.Geometry;
using BrinoNo.Geometry.Extensions;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// The plane a frame host's members lie on or are cut to, facing as the host does.
    /// </summary>
    public class FrameDatumPlane
    {
        public FrameDatumPlane(FramingHost host, Plane framePlane)
        {
            Host = host;
            FramePlane = framePlane;
        }

        public FramingHost Host { get; }

        public Plane FramePlane { get; set; }

        /// <summary>
        /// The plane's normal; before the plane is set, the host's normal.
        /// </summary>
        public XYZ Normal => FramePlane?.Normal ?? Host?.Fv?.Normal ?? (Host?.DirectFrameHost as HostObject)?.GetHostObjectNormal();

        /// <summary>
        /// The plane of an arc host at the arc's middle, facing away from its centre.
        /// </summary>
        public static FrameDatumPlane GetArcFrameDatumPlane(Arc arc, FramingHost host)
        {
            XYZ middle = arc.Evaluate(0.5, true);
            return new FrameDatumPlane(host, Plane.CreateByNormalAndOrigin((middle - arc.Center).Normalize(), middle));
        }

        /// <summary>
        /// Where the curve's line crosses the plane, the line taken endless when unbound is true; null
        /// for a curve that is no line or lies parallel to the plane.
        /// </summary>
        public XYZ CurvePlaneIntersection(Curve curve, bool unbound)
        {
            return curve is Line line ? FramePlane.Intersect(line, !unbound) : null;
        }

        public XYZ PointProjectionOnPlane(XYZ point)
        {
            return FramePlane.PointProjectionOnPlane(point);
        }
    }

    public static class FrameDatumPlaneUtils
    {
        /// <summary>
        /// The plane with this normal through the origin.
        /// </summary>
        public static Plane NewPlane(this XYZ normal, XYZ origin)
        {
            return PlaneUtils.NewPlane(normal, origin);
        }
    }
}
