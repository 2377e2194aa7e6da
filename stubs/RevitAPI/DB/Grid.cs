// Stand-in for Revit's Autodesk.Revit.DB.Grid: a datum line or arc whose name is unique among the grids of its document.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Grid : Element
    {
        internal Grid(Curve curve)
        {
            Curve = curve;
            SetCategoryInternal(BuiltInCategory.OST_Grids);
        }

        public Curve Curve { get; }

        public bool IsCurved => Curve is Arc;

        internal override System.Collections.Generic.IList<GeometryObject> BuildGeometry(Options options)
        {
            Curve curve = Curve.Clone();
            curve.Reference = new Reference(this, curve);
            return new System.Collections.Generic.List<GeometryObject> { curve };
        }

        public override string Name
        {
            get => base.Name;
            set
            {
                if (string.IsNullOrEmpty(value))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The name cannot be empty.", nameof(value));
                if (Document != null && Document.AllElements.OfType<Grid>().Any(g => !ReferenceEquals(g, this) && g.Name == value))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The name is already in use by another grid.", nameof(value));
                base.Name = value;
            }
        }

        public static Grid Create(Document document, Line line) => Add(document, line);

        private static Grid Add(Document document, Curve curve)
        {
            var grid = document.AddElement(new Grid(curve.Clone()));
            // Names here come from the grid count, the new grid included: beside grids A and B it
            // gets 3, while Revit increments the previous grid's name instead.
            int number = document.AllElements.OfType<Grid>().Count();
            while (document.AllElements.OfType<Grid>().Any(g => g.Name == number.ToString())) number++;
            grid.SetNameInternal(number.ToString());
            return grid;
        }
    }
}
