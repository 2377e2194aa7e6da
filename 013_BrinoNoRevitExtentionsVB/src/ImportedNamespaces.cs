// Namespaces the insert rules import that hold none of the types they use.
namespace BrinoNo.GlobalConstants { }
namespace BrinoNo.Shared.Utilities { }
namespace BrinoNo.ElementUtils.FamilySymbols { }
namespace BrinoNo.Revit.Extentions.PipeRoutingUtilities { }
namespace BrinoNo.Revit.Extentions.Common.CustomExceptions { }
namespace BrinoNo.Revit.Extentions.InsertElements.Common.FamilyInstanceCreationTasks { }
namespace BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameter_Manual { }
