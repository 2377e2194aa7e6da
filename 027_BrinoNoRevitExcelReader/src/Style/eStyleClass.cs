namespace BrinoNo.Revit.ExcelReader.Style
{
    /// <summary>
    /// The border side asked for. Diagonal is the diagonal line whichever way it runs; DiagonalUp and
    /// DiagonalDown only when the cell draws it in that direction. The Border names are other names
    /// of the sides.
    /// </summary>
    public enum eStyleClass
    {
        Top,
        Bottom,
        Left,
        Right,
        Diagonal,
        DiagonalUp,
        DiagonalDown,
        BorderTop = Top,
        BorderBottom = Bottom,
        BorderLeft = Left,
        BorderRight = Right,
        BorderDiagonal = Diagonal
    }
}
