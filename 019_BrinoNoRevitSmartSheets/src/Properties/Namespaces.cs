// Namespaces that the sources import and that hold none of the types they use.
namespace Ac.Dal { }
namespace Ac.RevitEnvironment { }
namespace Autodesk.Revit.DB.Lighting { }
namespace BrinoNo.Revit.Menu.AcGui { }
namespace BrinoNo.Revit.Setting.ProjectManagment { }
namespace BrinoNo.Revit.Extentions.Filter { }
namespace BrinoNo.Revit.Extentions.Common.Views { }
namespace BrinoNo.Revit.Extentions.Common.Selection { }
namespace BrinoNo.Revit.SmartSheets.UI_Revit.Properties { }
namespace BrinoNo.Revit.SmartSheets.Common.Forms { }
namespace BrinoNo.Revit.SmartSheets.Classes.Exceptions { }

namespace BrinoNo.GlobalConstants
{
    internal static class PathConstants
    {
    }
}
