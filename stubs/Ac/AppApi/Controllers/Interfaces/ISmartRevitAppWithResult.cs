// Stand-in for the maker's Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult: a tool that the maker's dock menu starts directly with the running application.
using Autodesk.Revit.UI;

namespace Ac.AppApi.Controllers.Interfaces
{
    public interface ISmartRevitAppWithResult
    {
        Result Start(UIApplication uiApp);
    }
}
