// Stand-in for Revit's Autodesk.Revit.DB.Reference: a stable pointer to an element or a piece of its geometry.
namespace Autodesk.Revit.DB
{
    public class Reference
    {
        public Reference(Element element)
        {
            ElementId = element?.Id ?? throw new System.ArgumentNullException(nameof(element));
        }

        internal Reference(Element element, GeometryObject geometry) : this(element)
        {
            GeometryObject = geometry;
        }

        internal Reference(ElementId elementId, GeometryObject geometry)
        {
            ElementId = elementId;
            GeometryObject = geometry;
        }

        internal Reference(Element element, XYZ planeOrigin, XYZ planeNormal) : this(element)
        {
            PlaneOrigin = planeOrigin;
            PlaneNormal = planeNormal.Normalize();
        }

        public ElementId ElementId { get; }

        /// <summary>
        /// The point the user clicked when the reference came from a pick; null otherwise.
        /// </summary>
        public XYZ GlobalPoint { get; internal set; }

        public string ConvertToStableRepresentation(Document document)
        {
            Element element = document?.GetElement(ElementId);
            if (element == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The reference does not belong to the document.", nameof(document));
            string piece = GeometryObject != null ? "g" + element.GeometryIndexOf(GeometryObject)
                : PlaneNormal != null ? "p" + PlaneOrigin + PlaneNormal
                : "e";
            return element.UniqueId + ":" + piece;
        }

        internal GeometryObject GeometryObject { get; }

        internal XYZ PlaneOrigin { get; }

        internal XYZ PlaneNormal { get; }

        /// <summary>
        /// The position of the referenced plane or line along a dimension direction, or null when
        /// it does not stand square to that direction (Revit refuses such references).
        /// </summary>
        internal double? PositionAlong(Document document, XYZ direction)
        {
            const double tolerance = 1.0e-6;
            XYZ d = direction.Normalize();
            if (GeometryObject is PlanarFace face)
                return System.Math.Abs(System.Math.Abs(face.FaceNormal.DotProduct(d)) - 1) < tolerance ? face.Origin.DotProduct(d) : (double?)null;
            Curve curve = (GeometryObject as Edge)?.AsCurve() ?? GeometryObject as Curve;
            if (curve is Line line) return LinePosition(line.Origin, line.Direction, d);
            if (PlaneNormal != null)
                return System.Math.Abs(System.Math.Abs(PlaneNormal.DotProduct(d)) - 1) < tolerance ? PlaneOrigin.DotProduct(d) : (double?)null;
            Element element = document?.GetElement(ElementId);
            if (element is Grid grid && grid.Curve is Line gridLine) return LinePosition(gridLine.Origin, gridLine.Direction, d);
            if (element is Level level)
                return System.Math.Abs(System.Math.Abs(d.Z) - 1) < tolerance ? level.ProjectElevation * d.Z : (double?)null;
            return null;
        }

        private static double? LinePosition(XYZ origin, XYZ lineDirection, XYZ d) =>
            System.Math.Abs(lineDirection.Normalize().DotProduct(d)) < 1.0e-6 ? origin.DotProduct(d) : (double?)null;
    }
}
