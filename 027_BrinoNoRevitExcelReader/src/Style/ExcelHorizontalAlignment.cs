namespace BrinoNo.Revit.ExcelReader.Style
{
    /// <summary>
    /// Horizontal cell alignments under the names Excel shows them. DistributedSpacing is the same
    /// member as DistributedIndent ("distributed" in the file).
    /// </summary>
    public enum ExcelHorizontalAlignment
    {
        General,
        Left,
        Center,
        CenterAcrossSelection,
        Right,
        Fill,
        DistributedIndent,
        Justify,
        DistributedSpacing = DistributedIndent
    }
}
