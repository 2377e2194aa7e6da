// Stand-in for Revit's Autodesk.Revit.DB.Structure.Rebar: a reinforcement bar set, kept as the centre-line curves of
// its first bar and the layout that repeats them: the bars stand spacing apart along the distribution direction,
// filling the array length.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class Rebar : Element
    {
        private readonly List<Curve> _centerlineCurves;
        private readonly XYZ _distributionDirection;
        private readonly double _spacing;
        private readonly double _arrayLength;

        internal Rebar(IEnumerable<Curve> centerlineCurves, XYZ distributionDirection = null, double spacing = 0, double arrayLength = 0)
        {
            _centerlineCurves = centerlineCurves.ToList();
            _distributionDirection = distributionDirection?.Normalize();
            _spacing = spacing;
            _arrayLength = arrayLength;
            SetCategoryInternal(BuiltInCategory.OST_Rebar);
        }

        /// <summary>
        /// The four flags and the multiplanar option are ignored here: each position is the first
        /// bar's curves shifted by spacing times its index. Revit uses these flags to shape the
        /// curves it returns, for example by dropping hooks.
        /// </summary>
        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius, MultiplanarOption multiplanarOption, int barPositionIndex)
        {
            if (barPositionIndex < 0 || barPositionIndex >= NumberOfBarPositions)
                throw new Autodesk.Revit.Exceptions.ArgumentException("There is no bar at position " + barPositionIndex + ".", nameof(barPositionIndex));
            if (barPositionIndex == 0)
                return _centerlineCurves.Select(c => c.Clone()).ToList();
            Transform shift = Transform.CreateTranslation(_distributionDirection * (_spacing * barPositionIndex));
            return _centerlineCurves.Select(c => c.CreateTransformed(shift)).ToList();
        }

        internal ElementId HostId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetHostId() => HostId;

        internal override bool DependsOn(ElementId id) => HostId == id;

        public int NumberOfBarPositions =>
            _distributionDirection == null || _spacing <= 0 ? 1 : (int)System.Math.Floor(_arrayLength / _spacing + 1.0e-9) + 1;

        internal override IList<GeometryObject> BuildGeometry(Options options) =>
            Enumerable.Range(0, NumberOfBarPositions)
                .SelectMany(i => GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeOnlyPlanarCurves, i))
                .Cast<GeometryObject>().ToList();
    }
}
