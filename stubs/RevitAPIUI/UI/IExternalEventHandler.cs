// Stand-in for Revit's Autodesk.Revit.UI.IExternalEventHandler: the code an external event runs when Revit is idle.
namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);

        string GetName();
    }
}
