namespace BrinoNo.Revit.Documentation
{
    /// <summary>
    /// The id this add-in's component has in its package definition.
    /// </summary>
    public static class CurrentComponentId
    {
        public static string Id = "BrinoNo.Revit.Documentation";
    }
}
