// Stand-in for Revit's Autodesk.Revit.DB.ViewSchedule: a schedule view, placed on sheets by schedule instances.
namespace Autodesk.Revit.DB
{
    public class ViewSchedule : View
    {
        internal ViewSchedule() { ViewType = ViewType.Schedule; }

        public bool IsTitleblockRevisionSchedule { get; internal set; }

        /// <summary>
        /// A schedule may sit on many sheets: as in Revit, it has no title on sheet and no sheet or
        /// detail number of its own.
        /// </summary>
        internal override Parameter BuiltInFallback(BuiltInParameter parameterId) =>
            parameterId == BuiltInParameter.VIEW_DESCRIPTION || parameterId == BuiltInParameter.VIEWER_SHEET_NUMBER
            || parameterId == BuiltInParameter.VIEWER_DETAIL_NUMBER ? null : base.BuiltInFallback(parameterId);
    }
}
