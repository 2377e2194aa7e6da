namespace BrinoNo.Revit.ExcelReader.Style
{
    /// <summary>
    /// The border side asked for. Diagonal is the diagonal line whichever way it runs; DiagonalUp and
    /// DiagonalDown only when the cell draws it in that direction.
    /// </summary>
    public enum eStyleClass
    {
        Top,
        Bottom,
        Left,
        Right,
        Diagonal,
        DiagonalUp,
        DiagonalDown
    }
}
