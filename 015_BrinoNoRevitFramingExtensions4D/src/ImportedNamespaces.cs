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
// Namespaces the wall join analysis imports that hold none of the types it uses.
namespace BrinoNo.Revit.FramingExtensions4D.Classes.Settings { }
namespace BrinoNo.Utilities.Extentions { }
namespace BrinoNo.Revit.FramingExtensions4D.Classes.Extentions.WallJoinAnalyzerExtentions { }
// Namespaces the smart assembly detail views import that hold none of the types they use.
namespace BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Detailing { }
namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData.Entities { }
namespace BrinoNo.Revit.FramingExtensions4D.Classes.XmlConfigurations { }
namespace BrinoNo.Revit.FramingExtensions4D.Events.StartingArguments { }
namespace BrinoNo.Revit.FramingExtensions4D.Views.Controls.SmartAssemblies { }
namespace BrinoNo.Revit.FramingExtensions4D.Views.SmartAssemblies { }
namespace BrinoNo.Revit.FramingExtensions4D.ViewUpdater { }
namespace BrinoNo.Revit.FramingExtensions4D.Classes.ExportingAndDocumenting { }
namespace BrinoNo.BimCore.Framing { }
// Namespaces the numbering and sorting of frames imports that hold none of the types it uses.
namespace Ac.Revit.FramingIntegration.Profiles.FabricationProfiles { }
namespace Ac.Extentions.String { }
namespace BrinoNo.Revit.FramingDimensioning.AbBeamSupportsCopes { }
namespace BrinoNo.Revit.FramingDimensioning.PostTypes { }
namespace BrinoNo.Revit.FramingDimensioning.SplitExtentions.ViewModelExtentions { }
namespace BrinoNo.Revit.SortAndCope { }
namespace BrinoNo.Revit.WPFStyles.KeepRatioV01 { }
namespace BrinoNo.Revit.WPFStyles.Validation.InterfaceExtentions { }
namespace BrinoNo.Utilities.String { }
namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters { }
namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.ElementAttaching.Model { }
namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Connections { }
