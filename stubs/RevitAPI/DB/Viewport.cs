// Stand-in for Revit's Autodesk.Revit.DB.Viewport: a view placed on a sheet, a box on the paper around its centre.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Viewport : Element
    {
        internal Viewport() { SetCategoryInternal(BuiltInCategory.OST_Viewports); }

        public ElementId ViewId { get; internal set; } = ElementId.InvalidElementId;

        public ElementId SheetId => OwnerViewId;

        /// <summary>
        /// A view goes on a sheet once (a legend on any number of sheets); sheets, schedules and
        /// templates are not placed in viewports.
        /// </summary>
        public static bool CanAddViewToSheet(Document document, ElementId viewSheetId, ElementId viewId) =>
            document.GetElement(viewSheetId) is ViewSheet && document.GetElement(viewId) is View view
            && !(view is ViewSheet) && !(view is ViewSchedule) && !view.IsTemplate
            && (view.ViewType == ViewType.Legend ? !document.AllElements.OfType<Viewport>().Any(v => v.ViewId == viewId && v.OwnerViewId == viewSheetId)
                                                 : view.Placement == null);

        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point)
        {
            document.CheckModifiable();
            if (!CanAddViewToSheet(document, viewSheetId, viewId))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The view cannot be added to the sheet.", nameof(viewId));
            var sheet = (ViewSheet)document.GetElement(viewSheetId);
            int detail = 1;
            while (document.AllElements.OfType<Viewport>().Any(v => v.OwnerViewId == viewSheetId
                && v.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString() == detail.ToString())) detail++;
            var viewport = new Viewport { OwnerViewId = viewSheetId, ViewId = viewId, Location = new LocationPoint(point) };
            viewport.SetTypeIdInternal(document.AllElements.OfType<ElementType>().FirstOrDefault(t => t.Category?.Id == new ElementId(BuiltInCategory.OST_Viewports))?.Id);
            viewport.AddParameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER, "Detail Number", StorageType.String, detail.ToString());
            viewport.AddParameter(BuiltInParameter.VIEWPORT_ATTR_ORIENTATION_ON_SHEET, "Rotation on Sheet", StorageType.Integer, 0);
            viewport.AddParameter(new InternalDefinition(ViewSheet.AssemblyParameterName, BuiltInParameter.INVALID, null, null), StorageType.ElementId,
                sheet.AssociatedAssemblyInstanceId, true);
            return document.AddElement(viewport);
        }

        public XYZ GetBoxCenter() => ((LocationPoint)Location).Point;

        public void SetBoxCenter(XYZ point) => ((LocationPoint)Location).Point = point;

        /// <summary>
        /// The box the view takes on the paper: its crop region at its scale, around the centre.
        /// </summary>
        public Outline GetBoxOutline()
        {
            XYZ center = GetBoxCenter();
            BoundingBoxUV outline = (Document.GetElement(ViewId) as View)?.Outline ?? new BoundingBoxUV();
            // Ignores the Rotation on Sheet parameter, so a viewport given a quarter turn keeps
            // its unturned width and height here, whereas in Revit its box on the sheet turns with
            // it.
            double halfU = (outline.Max.U - outline.Min.U) / 2, halfV = (outline.Max.V - outline.Min.V) / 2;
            return new Outline(new XYZ(center.X - halfU, center.Y - halfV, 0), new XYZ(center.X + halfU, center.Y + halfV, 0));
        }

        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            Outline box = GetBoxOutline();
            return new BoundingBoxXYZ { Min = box.MinimumPoint, Max = box.MaximumPoint };
        }

        internal override Parameter BuiltInFallback(BuiltInParameter parameterId)
        {
            var sheet = Document?.GetElement(OwnerViewId) as ViewSheet;
            switch (parameterId)
            {
                case BuiltInParameter.VIEW_NAME:
                    return ReadOnlyParameter(parameterId, "View Name", StorageType.String, Document?.GetElement(ViewId)?.Name);
                case BuiltInParameter.VIEWPORT_SHEET_NUMBER:
                    return ReadOnlyParameter(parameterId, "Sheet Number", StorageType.String, sheet?.SheetNumber);
                case BuiltInParameter.VIEWPORT_SHEET_NAME:
                    return ReadOnlyParameter(parameterId, "Sheet Name", StorageType.String, sheet?.Name);
                default:
                    return null;
            }
        }
    }
}
