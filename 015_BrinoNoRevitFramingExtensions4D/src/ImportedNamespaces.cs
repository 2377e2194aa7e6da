// Namespaces the smart view info imports that hold none of the types it uses.
namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.LicenseManager { }
namespace BrinoNo.Revit.FramingExtensions4D.Frame.ScheduledElementEditor { }
// Namespaces the settings trees and their windows import that hold none of the types they use.
namespace BrinoNo.GlobalConstants { }
namespace BrinoNo.Revit.WPFStyles.ViewModels { }
namespace BrinoNo.CommonControls.Forms.TreeView { }
namespace Ac.Revit.FramingIntegration { }
namespace BrinoNo.Revit.FramingExtensions4D.Framing.Wall { }
namespace BrinoNo.Revit.FramingExtensions4D.Classes.CNC.OperationProfileInfo { }
namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Settings { }
