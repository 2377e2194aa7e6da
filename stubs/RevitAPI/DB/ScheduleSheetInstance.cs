// Stand-in for Revit's Autodesk.Revit.DB.ScheduleSheetInstance: a schedule placed on a sheet, hanging from its upper-left point.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A schedule placed on a sheet at its upper-left point, with a Rotation that can be undone;
    /// its bounding box is a fixed size that ignores the view and Rotation, unlike Revit, which
    /// measures the schedule as drawn.
    /// </summary>
    public class ScheduleSheetInstance : Element
    {
        private ViewportRotation _rotation;

        internal ScheduleSheetInstance() { SetCategoryInternal(BuiltInCategory.OST_ScheduleGraphics); }

        public ElementId ScheduleId { get; internal set; } = ElementId.InvalidElementId;

        public XYZ Point
        {
            get => ((LocationPoint)Location).Point;
            set => ((LocationPoint)Location).Point = value;
        }

        public ViewportRotation Rotation
        {
            get => _rotation;
            set
            {
                Document?.CheckModifiable();
                ViewportRotation old = _rotation;
                _rotation = value;
                Document?.RecordUndo(() => _rotation = old);
            }
        }

        public bool IsTitleblockRevisionSchedule => (Document?.GetElement(ScheduleId) as ViewSchedule)?.IsTitleblockRevisionSchedule ?? false;

        public static ScheduleSheetInstance Create(Document document, ElementId viewSheetId, ElementId scheduleId, XYZ origin)
        {
            document.CheckModifiable();
            if (!(document.GetElement(viewSheetId) is ViewSheet) || !(document.GetElement(scheduleId) is ViewSchedule))
                throw new Autodesk.Revit.Exceptions.ArgumentException("A schedule goes on a sheet.", nameof(scheduleId));
            return document.AddElement(new ScheduleSheetInstance { OwnerViewId = viewSheetId, ScheduleId = scheduleId, Location = new LocationPoint(origin) });
        }

        /// <summary>
        /// A schedule is drawn 0.5 wide and 0.25 high on the paper below its point.
        /// </summary>
        public override BoundingBoxXYZ get_BoundingBox(View view) =>
            new BoundingBoxXYZ { Min = new XYZ(Point.X, Point.Y - 0.25, 0), Max = new XYZ(Point.X + 0.5, Point.Y, 0) };
    }
}
