// Stand-in for Revit's Autodesk.Revit.DB.ViewSchedule: a schedule view.
namespace Autodesk.Revit.DB
{
    public class ViewSchedule : View
    {
        internal ViewSchedule() { ViewType = ViewType.Schedule; }
    }
}
