using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.MepUtils
{
    public static class ConnectorUtils
    {
        public static List<Connector> GetConnectors(Element element)
        {
            ConnectorManager connectorManager = element is MEPCurve mepCurve ? mepCurve.ConnectorManager
                : (element as FamilyInstance)?.MEPModel?.ConnectorManager;
            return connectorManager == null ? new List<Connector>() : connectorManager.Connectors.Cast<Connector>().ToList();
        }

        /// <summary>
        /// The connectors of the document's MEP elements that lie at the point.
        /// </summary>
        public static List<Connector> GetConnectorsAtPoint(Document document, XYZ point)
        {
            return new FilteredElementCollector(document)
                .WhereElementIsNotElementType()
                .SelectMany(GetConnectors)
                .Where(c => c.Origin.IsAlmostEqualTo(point))
                .ToList();
        }

        /// <summary>
        /// Joins the connectors of different elements that meet at the point and are not joined yet.
        /// </summary>
        public static void ConnectAtPoint(Document document, XYZ point)
        {
            List<Connector> connectors = GetConnectorsAtPoint(document, point);
            foreach (Connector connector in connectors)
            {
                foreach (Connector other in connectors)
                {
                    if (connector.Owner.Id != other.Owner.Id && !connector.IsConnectedTo(other))
                    {
                        connector.ConnectTo(other);
                    }
                }
            }
        }
    }
}
