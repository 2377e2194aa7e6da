// Stand-in for Revit's Autodesk.Revit.DB.CurveElement: an element drawn along one curve (model, detail, room separation lines).
namespace Autodesk.Revit.DB
{
    public class CurveElement : Element
    {
        internal CurveElement() { }

        /// <summary>
        /// The line style (a GraphicsStyle of a Lines subcategory); setting it moves the curve to
        /// that subcategory.
        /// </summary>
        public Element LineStyle
        {
            get
            {
                Category category = Category;
                if (category == null || Document == null) return null;
                return category.GetGraphicsStyle(GraphicsStyleType.Projection);
            }
            set
            {
                if (!(value is GraphicsStyle style) || style.GraphicsStyleCategory == null)
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The line style is not a graphics style.", nameof(value));
                Document?.CheckModifiable();
                ElementId old = Category?.Id;
                SetCategoryInternal(style.GraphicsStyleCategory.Id);
                Document?.RecordUndo(() => SetCategoryInternal(old));
            }
        }

        public Curve GeometryCurve
        {
            get => (Location as LocationCurve)?.Curve;
            set
            {
                if (Location is LocationCurve location) location.Curve = value;
                else Location = new LocationCurve(value ?? throw new System.ArgumentNullException(nameof(value)));
            }
        }
    }
}
