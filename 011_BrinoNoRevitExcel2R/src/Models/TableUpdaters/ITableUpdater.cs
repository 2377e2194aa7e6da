namespace BrinoNo.Revit.Excel2R.Models.TableUpdaters
{
    /// <summary>
    /// Redraws one table view from its stored source; true when it was redrawn.
    /// </summary>
    public interface ITableUpdater
    {
        bool Provide(ViewAndSettings viewAndSettings);
    }
}
