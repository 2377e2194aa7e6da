using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.MepUtils
{
    /// <summary>
    /// A connector of an MEP curve and the connector of another element joined to it.
    /// </summary>
    public class ConnectorConnectedToElementConnector
    {
        public ConnectorConnectedToElementConnector(Connector connector, Connector connectedConnector)
        {
            Connector = connector;
            ConnectedConnector = connectedConnector;
        }

        public Connector Connector { get; }

        public Connector ConnectedConnector { get; }

        public void Disconect()
        {
            if (Connector.IsConnectedTo(ConnectedConnector))
            {
                Connector.DisconnectFrom(ConnectedConnector);
            }
        }

        /// <summary>
        /// Joins each disconnected element again, to the connector of the listed elements that
        /// lies where it was joined.
        /// </summary>
        public static void Reconnect(List<ConnectorConnectedToElementConnector> connections, List<Element> elements)
        {
            foreach (ConnectorConnectedToElementConnector connection in connections)
            {
                Connector target = elements.SelectMany(ConnectorUtils.GetConnectors)
                    .FirstOrDefault(c => !c.IsConnected && c.Origin.IsAlmostEqualTo(connection.ConnectedConnector.Origin));
                target?.ConnectTo(connection.ConnectedConnector);
            }
        }
    }
}
