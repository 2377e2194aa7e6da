// Stand-in for Revit's Autodesk.Revit.DB.ViewSchedule: a schedule view, placed on sheets by schedule instances.
namespace Autodesk.Revit.DB
{
    public class ViewSchedule : View
    {
        internal ViewSchedule() { ViewType = ViewType.Schedule; }

        public bool IsTitleblockRevisionSchedule { get; internal set; }
    }
}
