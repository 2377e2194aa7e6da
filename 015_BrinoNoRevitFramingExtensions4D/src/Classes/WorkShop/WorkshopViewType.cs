namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// What a configured view item makes: a model view, a sheet or a schedule.
    /// </summary>
    public enum WorkshopViewType
    {
        DetailView,
        Sheet,
        Schedule
    }
}
