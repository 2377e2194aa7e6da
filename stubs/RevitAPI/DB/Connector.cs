// Stand-in for Revit's Autodesk.Revit.DB.Connector: a connection point of an MEP element (the end of a pipe or duct, a port of a fitting), joined to the connectors of other elements.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Connector
    {
        private readonly List<Connector> _connected = new List<Connector>();
        private readonly XYZ _origin;

        internal Connector(Element owner, int index, XYZ origin = null)
        {
            Owner = owner;
            Id = index;
            _origin = origin;
        }

        public Element Owner { get; }

        public int Id { get; }

        /// <summary>
        /// The end of the owner's location curve, or the fixed port point of a fitting.
        /// </summary>
        public XYZ Origin => _origin ?? ((LocationCurve)Owner.Location).Curve.GetEndPoint(Id);

        public bool IsConnected => _connected.Count > 0;

        /// <summary>
        /// A port fixed on a curve away from its ends (a tap) is a curve connector; the ends of
        /// a curve and the ports of a fitting are end connectors.
        /// </summary>
        public ConnectorType ConnectorType =>
            _origin != null && Owner.Location is LocationCurve location && !_origin.IsAlmostEqualTo(location.Curve.GetEndPoint(0))
                && !_origin.IsAlmostEqualTo(location.Curve.GetEndPoint(1)) ? ConnectorType.Curve : ConnectorType.End;

        public ConnectorSet AllRefs => new ConnectorSet(_connected);

        public bool IsConnectedTo(Connector other) => _connected.Contains(other);

        public void ConnectTo(Connector other)
        {
            Owner.Document.CheckModifiable();
            if (IsConnectedTo(other) || ReferenceEquals(other, this)) return;
            _connected.Add(other);
            other._connected.Add(this);
            Owner.Document.RecordUndo(() => { _connected.Remove(other); other._connected.Remove(this); });
        }

        public void DisconnectFrom(Connector other)
        {
            Owner.Document.CheckModifiable();
            if (!IsConnectedTo(other))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connectors are not connected.");
            _connected.Remove(other);
            other._connected.Remove(this);
            Owner.Document.RecordUndo(() => { _connected.Add(other); other._connected.Add(this); });
        }
    }
}
