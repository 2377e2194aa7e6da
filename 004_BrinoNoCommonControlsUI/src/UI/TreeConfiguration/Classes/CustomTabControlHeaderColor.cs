namespace BrinoNo.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// How a tab's header is coloured: as an existing page, or as one whose settings are defined
    /// (a measuring page that measures something).
    /// </summary>
    public enum CustomTabControlHeaderColor
    {
        None,
        Existing,
        Defined,
        IsMeasure
    }
}
