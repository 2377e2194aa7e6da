namespace BrinoNo.Revit.ExcelReader.Style
{
    /// <summary>
    /// Member order fixes the numeric values. Bottom is 2, so default(ExcelVerticalAlignment) is
    /// Top.
    /// </summary>
    public enum ExcelVerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Distributed,
        Justify
    }
}
