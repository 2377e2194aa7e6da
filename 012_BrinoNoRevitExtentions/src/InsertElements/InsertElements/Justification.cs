namespace BrinoNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// Where the inserted elements sit along their layout line.
    /// </summary>
    public enum Justification
    {
        Center,
        WallLeft,
        WallRight,
        Middle,
        Left,
        Right,
        Equally
    }
}
