// Stand-in for Revit's Autodesk.Revit.DB.SpatialElementTag: the base of room, space and area tags, placed at a point of one view.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class SpatialElementTag : Element
    {
        private bool _hasLeader;
        private SpatialElementTagOrientation _tagOrientation;

        internal SpatialElementTag() { }

        public XYZ TagHeadPosition
        {
            get => ((LocationPoint)Location).Point;
            set => ((LocationPoint)Location).Point = value;
        }

        public bool HasLeader
        {
            get => _hasLeader;
            set
            {
                Document?.CheckModifiable();
                bool old = _hasLeader;
                _hasLeader = value;
                Document?.RecordUndo(() => _hasLeader = old);
            }
        }

        public SpatialElementTagOrientation TagOrientation
        {
            get => _tagOrientation;
            set
            {
                Document?.CheckModifiable();
                SpatialElementTagOrientation old = _tagOrientation;
                _tagOrientation = value;
                Document?.RecordUndo(() => _tagOrientation = old);
            }
        }

        internal override IList<GeometryObject> BuildGeometry(Options options) =>
            IndependentTag.LabelBox(this, _tagOrientation == SpatialElementTagOrientation.Vertical);
    }
}
