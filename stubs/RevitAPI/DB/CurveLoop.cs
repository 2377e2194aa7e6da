// Stand-in for Revit's Autodesk.Revit.DB.CurveLoop: a chain of curves, each starting where the previous one ends.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public int NumberOfCurves() => _curves.Count;

        public void Append(Curve curve)
        {
            if (curve == null) throw new System.ArgumentNullException(nameof(curve));
            if (_curves.Count > 0 && !_curves[_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0)))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The curve does not start where the loop ends.", nameof(curve));
            _curves.Add(curve);
        }

        public bool IsOpen() =>
            _curves.Count == 0 || !_curves[_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(_curves[0].GetEndPoint(0));

        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _curves.GetEnumerator();
    }
}
