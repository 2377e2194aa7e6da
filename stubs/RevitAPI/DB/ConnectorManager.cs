// Stand-in for Revit's Autodesk.Revit.DB.ConnectorManager: the connectors of an MEP element.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ConnectorManager
    {
        private readonly List<Connector> _connectors;

        internal ConnectorManager(Element owner, List<Connector> connectors)
        {
            Owner = owner;
            _connectors = connectors;
        }

        public Element Owner { get; }

        public ConnectorSet Connectors => new ConnectorSet(_connectors);
    }
}
