// Stand-in for Revit's Autodesk.Revit.DB.LocationPoint: the insertion point and rotation of a point-based element.
namespace Autodesk.Revit.DB
{
    public class LocationPoint : Location
    {
        private XYZ _point;

        internal LocationPoint(XYZ point, double rotation = 0d)
        {
            _point = point;
            Rotation = rotation;
        }

        public XYZ Point
        {
            get => _point;
            set
            {
                if (value == null) throw new System.ArgumentNullException(nameof(value));
                // Without an owning document the point changes outside any transaction; Revit
                // elements always need one.
                Document document = Owner?.Document;
                document?.CheckModifiable();
                XYZ old = _point;
                _point = value;
                document?.RecordUndo(() => _point = old, Owner);
            }
        }

        public double Rotation { get; internal set; }
    }
}
