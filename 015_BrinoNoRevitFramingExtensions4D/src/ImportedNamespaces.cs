// Namespaces the smart view info imports that hold none of the types it uses.
namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.LicenseManager { }
namespace BrinoNo.Revit.FramingExtensions4D.Frame.ScheduledElementEditor { }
