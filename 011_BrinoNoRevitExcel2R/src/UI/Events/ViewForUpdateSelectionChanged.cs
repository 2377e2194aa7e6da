using Prism.Events;

namespace BrinoNo.Revit.Excel2R.UI.Events
{
    /// <summary>
    /// Published when a table view is ticked or unticked in the manage window.
    /// </summary>
    public class ViewForUpdateSelectionChanged : PubSubEvent
    {
    }
}
