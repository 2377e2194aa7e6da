// Stand-in for Revit's Autodesk.Revit.DB.LocationCurve: the driving curve of a curve-based element such as a wall.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class LocationCurve : Location
    {
        private Curve _curve;

        internal LocationCurve(Curve curve) { _curve = curve; }

        /// <summary>
        /// The walls meeting this wall's end (0 start, 1 end), the wall itself first, as in Revit:
        /// walls with an end at that point or running through it.
        /// </summary>
        public ElementArray get_ElementsAtJoin(int end)
        {
            var result = new ElementArray();
            if (!(Owner is Wall wall) || Owner.Document == null) return result;
            XYZ point = _curve.GetEndPoint(end);
            result.Append(wall);
            foreach (Wall other in Owner.Document.AllElements.OfType<Wall>())
            {
                if (ReferenceEquals(other, wall) || !(other.Location is LocationCurve location) || location.Curve == null) continue;
                Curve curve = location.Curve;
                bool meets = curve.GetEndPoint(0).IsAlmostEqualTo(point, 1.0e-6) || curve.GetEndPoint(1).IsAlmostEqualTo(point, 1.0e-6)
                    || curve.Distance(point) < System.Math.Max(wall.Width, other.Width) / 2 + 1.0e-6;
                if (meets) result.Append(other);
            }
            return result;
        }

        public Curve Curve
        {
            get => _curve;
            set
            {
                if (value == null) throw new System.ArgumentNullException(nameof(value));
                if (!value.IsBound) throw new Autodesk.Revit.Exceptions.ArgumentException("The curve is unbound.", nameof(value));
                Document document = Owner?.Document;
                document?.CheckModifiable();
                Curve old = _curve;
                _curve = value;
                document?.RecordUndo(() => _curve = old, Owner);
            }
        }
    }
}
