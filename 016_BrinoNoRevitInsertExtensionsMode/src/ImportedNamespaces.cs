// A namespace the host frames import that holds none of the types they use.
namespace BrinoNo.Revit.InsertExtensions.Model.Helpers { }
