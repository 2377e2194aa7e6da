/*
 * Contract for a Revit external command that keeps its UIApplication and has a Start method
 * returning a Result.
 */
using Ac.AppApi.Controllers.Interfaces;
using Autodesk.Revit.UI;

namespace BrinoNo.Common.Command
{
    public interface ICommandStart : IExternalCommand, ISmartRevitAppWithResult
    {
        UIApplication UiApp { get; set; }
        Result Start(); 
    }
}
