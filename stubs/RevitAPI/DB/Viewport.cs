// Stand-in for Revit's Autodesk.Revit.DB.Viewport: a view placed on a sheet, as large as the view's crop region at the view's scale.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Viewport : Element
    {
        private XYZ _center = XYZ.Zero;

        internal Viewport() { SetCategoryInternal(BuiltInCategory.OST_Viewports); }

        public ElementId SheetId { get; private set; }

        public ElementId ViewId { get; private set; }

        /// <summary>
        /// A view can go on a sheet once, and sheets, templates and schedules cannot.
        /// </summary>
        public static bool CanAddViewToSheet(Document document, ElementId viewSheetId, ElementId viewId) =>
            document.GetElement(viewSheetId) is ViewSheet
            && document.GetElement(viewId) is View view && !(view is ViewSheet) && !(view is ViewSchedule) && !view.IsTemplate
            && !document.AllElements.OfType<Viewport>().Any(v => v.ViewId == viewId);

        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point)
        {
            if (!CanAddViewToSheet(document, viewSheetId, viewId))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The view cannot be added to the sheet.", nameof(viewId));
            var viewport = new Viewport { SheetId = viewSheetId, ViewId = viewId, OwnerViewId = viewSheetId, _center = point };
            return document.AddElement(viewport);
        }

        public XYZ GetBoxCenter() => _center;

        public void SetBoxCenter(XYZ point)
        {
            Document.CheckModifiable();
            XYZ old = _center;
            _center = point;
            Document.RecordUndo(() => _center = old);
        }

        public Outline GetBoxOutline()
        {
            var view = (View)Document.GetElement(ViewId);
            BoundingBoxXYZ crop = view.CropBox;
            double width = (crop.Max.X - crop.Min.X) / view.Scale, height = (crop.Max.Y - crop.Min.Y) / view.Scale;
            var half = new XYZ(width / 2, height / 2, 0);
            return new Outline(_center - half, _center + half);
        }

        internal override bool DependsOn(ElementId id) => id == ViewId;
    }
}
