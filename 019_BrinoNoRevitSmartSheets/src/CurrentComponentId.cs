namespace BrinoNo.Revit.SmartSheets
{
    /// <summary>
    /// The id the sheet tools' component has in its package definition.
    /// </summary>
    public static class CurrentComponentId
    {
        public static string Id = "BrinoNo.Revit.SmartSheets";
    }
}
