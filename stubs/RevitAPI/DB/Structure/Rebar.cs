// Stand-in for Revit's Autodesk.Revit.DB.Structure.Rebar: a reinforcement bar set, kept as its centre-line curves.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class Rebar : Element
    {
        private readonly List<Curve> _centerlineCurves;

        internal Rebar(IEnumerable<Curve> centerlineCurves)
        {
            _centerlineCurves = centerlineCurves.ToList();
            SetCategoryInternal(BuiltInCategory.OST_Rebar);
        }

        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius, MultiplanarOption multiplanarOption, int barPositionIndex) =>
            _centerlineCurves.Select(c => c.Clone()).ToList();

        public int NumberOfBarPositions => 1;

        internal override IList<GeometryObject> BuildGeometry(Options options) => _centerlineCurves.Cast<GeometryObject>().ToList();
    }
}
