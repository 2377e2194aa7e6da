// Stand-in for the maker's Ac.AppApi.Controllers.Interfaces.IDocableMenuCreator: an add-in's builder of its dock menu.
using Ac.AppApi.Models.Menu;
using Autodesk.Revit.UI;

namespace Ac.AppApi.Controllers.Interfaces
{
    public interface IDocableMenuCreator
    {
        DocableMenu CreateDocableAplicationMenus(UIApplication uiApp);
    }
}
