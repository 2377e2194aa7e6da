// Stand-in for Revit's Autodesk.Revit.UI.IExternalCommand: the class behind a ribbon button, run when the button is pressed.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }
}
