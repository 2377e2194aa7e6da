// Stand-in for Revit's Autodesk.Revit.DB.ScheduleSheetInstance: a schedule placed on a sheet by its upper left corner.
namespace Autodesk.Revit.DB
{
    public class ScheduleSheetInstance : Element
    {
        private XYZ _point = XYZ.Zero;

        internal ScheduleSheetInstance() { }

        public ElementId ScheduleId { get; private set; }

        public XYZ Point
        {
            get => _point;
            set
            {
                Document.CheckModifiable();
                XYZ old = _point;
                _point = value;
                Document.RecordUndo(() => _point = old);
            }
        }

        public static ScheduleSheetInstance Create(Document document, ElementId viewSheetId, ElementId scheduleId, XYZ origin)
        {
            if (!(document.GetElement(viewSheetId) is ViewSheet) || !(document.GetElement(scheduleId) is ViewSchedule))
                throw new Autodesk.Revit.Exceptions.ArgumentException("A schedule is placed on a sheet.", nameof(scheduleId));
            var instance = new ScheduleSheetInstance { ScheduleId = scheduleId, OwnerViewId = viewSheetId, _point = origin };
            return document.AddElement(instance);
        }

        internal override bool DependsOn(ElementId id) => id == ScheduleId;
    }
}
