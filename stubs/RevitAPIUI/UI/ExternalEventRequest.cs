// Stand-in for Revit's Autodesk.Revit.UI.ExternalEventRequest: the answer to raising an external event.
namespace Autodesk.Revit.UI
{
    public enum ExternalEventRequest
    {
        Accepted,
        Pending,
    }
}
