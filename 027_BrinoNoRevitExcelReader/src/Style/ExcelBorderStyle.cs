namespace BrinoNo.Revit.ExcelReader.Style
{
    /// <summary>
    /// Border line styles as Excel stores them; Unknown stands for a style this reader does not know.
    /// </summary>
    public enum ExcelBorderStyle
    {
        None,
        Hair,
        Dotted,
        DashDot,
        Thin,
        DashDotDot,
        Dashed,
        MediumDashDotDot,
        MediumDashed,
        MediumDashDot,
        Thick,
        Medium,
        Double,
        Unknown
    }
}
