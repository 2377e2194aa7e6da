// Namespaces the documentation add-in imports that hold none of the types it uses.
namespace Ac.Mui.Navigator { }
namespace BrinoNo.Common.Models.BIM_Models { }
namespace BrinoNo.FileSystem.Package { }
namespace BrinoNo.Revit.FramingDimensioning.Common.Models { }
namespace BrinoNo.Revit.FramingDimensioning.Plugin.Managers.Menu { }
namespace BrinoNo.Revit.FramingDimensioning.Views.Update { }
namespace BrinoNo.Revit.FramingDimensioning.Forms.FramingDimensioning.UIProviders { }
