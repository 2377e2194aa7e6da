/*
 * Answers questions about the connecting wall's layer through a profile of that wall, built once
 * in the constructor for the current wall's needed layer. The curve, width and layer come from
 * that profile, and the intersection and projection use its ProfilePlane. The factory returns it
 * as its fallback IConnectingLayerInfo when no connected layer is found.
 */
#region Namespaces

using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;
using BrinoNo.CompoundStructureExtensions.Classes;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

using Autodesk.Revit.DB;
#endregion

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public class ConnectingLayerInfoOldMethod : IConnectingLayerInfo
    {
        private readonly HostObjectProfileInLayer wall1Profile;
        public ConnectingLayerInfoOldMethod(Wall _wall1, CompoundStructureLayerInfo wall0ProfileNeededLayer)
        {
            wall1Profile = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(_wall1, wall0ProfileNeededLayer, null);
        }
        public Curve LayerCurve
        {
            get
            {
                double temp;
                // The out value is discarded; only the curve is returned.
                return wall1Profile.GetCurrentLayerCurve(out temp, true);
            }
        }
        public double Width
        {
            get
            {
                return wall1Profile.GetCurrentLayerWidth();
            }
        }
        public XYZ GetIntersection(Curve curve)
        {
			XYZ point = wall1Profile.ProfilePlane.CurvePlaneIntersection(curve, true);
			return point;
        }

        public XYZ Project(XYZ point)
        {
            return wall1Profile.ProfilePlane.PointProjectionOnPlane(point);
        }

        public CompoundStructureLayerInfo GetLayer()
        {
            return wall1Profile.GetCurrentLayer();
        }
    }
}
