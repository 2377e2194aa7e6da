using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.MepUtils
{
    public static class MepCurveUtils
    {
        /// <summary>
        /// The elements joined to the side of the curve (by its curve connectors, as taps are).
        /// </summary>
        public static List<ConnectorConnectedToElementConnector> GetMepCurvesSideElementsWithInCurveConnectorType(MEPCurve mepCurve)
        {
            return ConnectorUtils.GetConnectors(mepCurve)
                .Where(c => c.ConnectorType == ConnectorType.Curve)
                .SelectMany(c => c.AllRefs.Cast<Connector>().Select(other => new ConnectorConnectedToElementConnector(c, other)))
                .ToList();
        }

        /// <summary>
        /// True when a side element is joined at the point.
        /// </summary>
        public static bool Check_Connctor_Is_SSK(ref List<ConnectorConnectedToElementConnector> connections, XYZ point)
        {
            return connections.Any(c => c.ConnectedConnector.Origin.IsAlmostEqualTo(point));
        }

        /// <summary>
        /// True when the union joins the curve (or its split part) on both its ports; the ports are
        /// returned in connectors.
        /// </summary>
        public static bool CheckUnionConnectors(ref FamilyInstance union, MEPCurve mepCurve, ref List<Connector> connectors)
        {
            connectors = ConnectorUtils.GetConnectors(union);
            return connectors.Count == 2 && connectors.All(c => c.AllRefs.Cast<Connector>().Any(o => o.Owner is MEPCurve));
        }
    }
}
