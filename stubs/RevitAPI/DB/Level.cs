// Stand-in for Revit's Autodesk.Revit.DB.Level: a named elevation in the model.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
        private double _elevation;

        internal Level() { SetCategoryInternal(BuiltInCategory.OST_Levels); }

        public double Elevation
        {
            get => _elevation;
            set
            {
                Document?.CheckModifiable();
                double old = _elevation;
                _elevation = value;
                Document?.RecordUndo(() => _elevation = old);
            }
        }

        /// <summary>
        /// Equals Elevation here, but in Revit it ignores the level type's Elevation Base, so the
        /// two can differ.
        /// </summary>
        public double ProjectElevation => _elevation;

        /// <summary>
        /// A level is made even outside a transaction here, where Revit throws.
        /// </summary>
        public static Level Create(Document document, double elevation)
        {
            var level = new Level { _elevation = elevation };
            level.SetNameInternal("Level " + (document.AllElements.OfType<Level>().Count() + 1));
            return document.AddElement(level);
        }

        internal void SetElevationInternal(double elevation) { _elevation = elevation; }

        /// <summary>
        /// The ends of the level's datum line in plan; its height is the elevation.
        /// </summary>
        internal XYZ ExtentStart { get; set; } = new XYZ(-100, 0, 0);

        internal XYZ ExtentEnd { get; set; } = new XYZ(100, 0, 0);

        public Reference GetPlaneReference() => new Reference(this, new XYZ(0, 0, _elevation), XYZ.BasisZ);

        internal override System.Collections.Generic.IList<GeometryObject> BuildGeometry(Options options)
        {
            var line = Line.CreateBound(new XYZ(ExtentStart.X, ExtentStart.Y, _elevation), new XYZ(ExtentEnd.X, ExtentEnd.Y, _elevation));
            line.Reference = GetPlaneReference();
            return new System.Collections.Generic.List<GeometryObject> { line };
        }
    }
}
