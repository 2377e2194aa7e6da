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

        /// <summary>
        /// The solid of the curve's size centred on its line: a round one by its "Diameter", a
        /// rectangular one by its "Width" and "Height"; none without a size.
        /// </summary>
        internal override IList<GeometryObject> BuildGeometry(Options options)
        {
            double? diameter = LookupParameter("Diameter")?.AsDouble();
            double width = diameter ?? LookupParameter("Width")?.AsDouble() ?? 0;
            double height = diameter ?? LookupParameter("Height")?.AsDouble() ?? 0;
            if (!(Location is LocationCurve curve && curve.Curve is Line line) || width <= 0 || height <= 0) return base.BuildGeometry(options);
            Solid solid = Solid.CreateAlong(line, width, height, height / 2);
            solid.SetReferences(this);
            return new List<GeometryObject> { solid };
        }
    }
}
