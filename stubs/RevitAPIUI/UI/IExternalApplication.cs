// Stand-in for Revit's Autodesk.Revit.UI.IExternalApplication: an add-in that Revit starts and shuts down with the session.
namespace Autodesk.Revit.UI
{
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);

        Result OnShutdown(UIControlledApplication application);
    }
}
