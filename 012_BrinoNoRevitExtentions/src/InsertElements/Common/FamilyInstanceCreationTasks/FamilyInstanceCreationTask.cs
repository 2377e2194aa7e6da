namespace BrinoNo.Revit.Extentions.InsertElements.Common.FamilyInstanceCreationTasks
{
    public static class FamilyInstanceCreationTask
    {
    }
}
