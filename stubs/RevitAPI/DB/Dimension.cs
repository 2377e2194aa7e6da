// Stand-in for Revit's Autodesk.Revit.DB.Dimension: a dimension string in a view, measuring between references along its line.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Dimension : Element
    {
        private XYZ _origin;
        private readonly XYZ _direction;
        private readonly List<Reference> _references;

        internal Dimension(View view, Line line, IEnumerable<Reference> references)
        {
            SetCategoryInternal(BuiltInCategory.OST_Dimensions);
            OwnerViewId = view.Id;
            Location = new Location();
            _origin = line.Origin;
            _direction = line.Direction;
            _references = references.ToList();
        }

        /// <summary>
        /// The unbound line the dimension string lies on.
        /// </summary>
        public Curve Curve => Line.CreateUnbound(_origin, _direction);

        public ReferenceArray References
        {
            get
            {
                var array = new ReferenceArray();
                foreach (Reference reference in _references) array.Append(reference);
                return array;
            }
        }

        public View View => Document?.GetElement(OwnerViewId) as View;

        public DimensionType DimensionType
        {
            get => Document?.GetElement(GetTypeId()) as DimensionType;
            set => ChangeTypeId(value?.Id);
        }

        public int NumberOfSegments => _references.Count > 2 ? _references.Count - 1 : 0;

        public double? Value => _references.Count == 2 ? Gaps()[0] : (double?)null;

        /// <summary>
        /// ValueString here is always the value in whole millimetres (feet × 304.8, rounded,
        /// invariant culture), whatever the document's units, unlike Revit, which formats it with
        /// the project's unit settings.
        /// </summary>
        public string ValueString => Value.HasValue ? new DimensionSegment(Value.Value, null).ValueString : string.Empty;

        public XYZ Origin
        {
            get
            {
                List<double> positions = Positions();
                return PointAt((positions.First() + positions.Last()) / 2);
            }
        }

        public DimensionSegmentArray Segments
        {
            get
            {
                List<double> positions = Positions();
                var segments = new List<DimensionSegment>();
                if (_references.Count > 2)
                    for (int i = 0; i + 1 < positions.Count; i++)
                        segments.Add(new DimensionSegment(positions[i + 1] - positions[i], PointAt((positions[i] + positions[i + 1]) / 2)));
                return new DimensionSegmentArray(segments);
            }
        }

        internal void Move(XYZ translation)
        {
            Document?.CheckModifiable();
            XYZ old = _origin;
            _origin = _origin + translation;
            Document?.RecordUndo(() => _origin = old);
        }

        internal List<double> Positions() =>
            _references.Select(r => r.PositionAlong(Document, _direction) ?? 0d).OrderBy(p => p).ToList();

        private List<double> Gaps()
        {
            List<double> positions = Positions();
            return positions.Zip(positions.Skip(1), (a, b) => b - a).ToList();
        }

        private XYZ PointAt(double position) => _origin + _direction * (position - _origin.DotProduct(_direction));

        internal override IList<GeometryObject> BuildGeometry(Options options)
        {
            List<double> positions = Positions();
            if (positions.Count < 2 || positions.Last() - positions.First() < Line.ShortCurveTolerance) return new List<GeometryObject>();
            return new List<GeometryObject> { Line.CreateBound(PointAt(positions.First()), PointAt(positions.Last())) };
        }
    }
}
