// Stand-in for Revit's Autodesk.Revit.DB.BoundarySegment: one piece of a room or space boundary with the element that bounds it.
namespace Autodesk.Revit.DB
{
    public class BoundarySegment
    {
        private readonly Curve _curve;

        internal BoundarySegment(Curve curve, ElementId elementId)
        {
            _curve = curve;
            ElementId = elementId ?? ElementId.InvalidElementId;
        }

        public ElementId ElementId { get; }

        public Curve GetCurve() => _curve.Clone();
    }
}
