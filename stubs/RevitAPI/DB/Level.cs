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

        public double ProjectElevation => _elevation;

        public static Level Create(Document document, double elevation)
        {
            var level = new Level { _elevation = elevation };
            level.SetNameInternal("Level " + (document.AllElements.OfType<Level>().Count() + 1));
            return document.AddElement(level);
        }

        internal void SetElevationInternal(double elevation) { _elevation = elevation; }
    }
}
