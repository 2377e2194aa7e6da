// Stand-in for Revit's Autodesk.Revit.DB.MEPCurve: the base of ducts, pipes, conduits and cable trays that run along a location curve, with a connector at each end.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class MEPCurve : Element
    {
        private ConnectorManager _connectorManager;

        internal MEPCurve() { }

        public ConnectorManager ConnectorManager =>
            _connectorManager ?? (_connectorManager = new ConnectorManager(this, new List<Connector> { new Connector(this, 0), new Connector(this, 1) }));
    }
}
