namespace BrinoNo.Revit.Excel2R.Models.TableBuilders
{
    /// <summary>
    /// Draws one sheet into one view; true when the table was drawn and its settings stored.
    /// </summary>
    public interface ITableBuilder
    {
        bool Provide(TableDrawSettings tableDrawSettings);
    }
}
