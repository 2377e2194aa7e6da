namespace BrinoNo.Revit.SmartViews
{
    /// <summary>
    /// The id this add-in's component has in its package definition.
    /// </summary>
    public static class CurrentComponentId
    {
        public static string Id = "BrinoNo.Revit.SmartViews";
    }
}
