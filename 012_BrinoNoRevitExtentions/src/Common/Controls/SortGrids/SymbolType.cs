namespace BrinoNo.Revit.Extentions.Common.Controls.SortGrids
{
    /// <summary>
    /// Kind of one character of a grid start mark.
    /// </summary>
    public enum SymbolType
    {
        Undefined,
        Numeric,
        Upper,
        Lower
    }
}
