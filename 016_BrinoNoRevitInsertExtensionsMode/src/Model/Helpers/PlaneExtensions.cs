namespace BrinoNo.Revit.InsertExtensions.Model.Helpers
{
}
