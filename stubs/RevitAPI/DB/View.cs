// Stand-in for Revit's Autodesk.Revit.DB.View: a view with its type, scale, level and orientation.
namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        private int _scale = 100;

        internal View() { SetCategoryInternal(BuiltInCategory.OST_Views); }

        public ViewType ViewType { get; internal set; } = ViewType.FloorPlan;

        public bool IsTemplate { get; internal set; }

        public Level GenLevel => LevelId == ElementId.InvalidElementId ? null : Document?.GetElement(LevelId) as Level;

        public XYZ Origin { get; internal set; } = XYZ.Zero;

        public XYZ ViewDirection { get; internal set; } = XYZ.BasisZ;

        public XYZ UpDirection { get; internal set; } = XYZ.BasisY;

        public XYZ RightDirection { get; internal set; } = XYZ.BasisX;

        public int Scale
        {
            get => _scale;
            set
            {
                Document?.CheckModifiable();
                if (value < 1 || value > 24000) throw new Autodesk.Revit.Exceptions.ArgumentException("The scale must be between 1 and 24000.", nameof(value));
                int old = _scale;
                _scale = value;
                Document?.RecordUndo(() => _scale = old);
            }
        }

        internal virtual bool ShowsElement(Element element) =>
            !(element is ElementType) && !(element is View)
            && (element.OwnerViewId == ElementId.InvalidElementId || element.OwnerViewId == Id);
    }
}
