namespace BrinoNo.Global
{
    /// <summary>
    /// The way a block of elements is copied: along X to the right, along Y downward, or row by
    /// row.
    /// </summary>
    public enum ArrayDirection
    {
        Undefined,
        Horizontal,
        Vertical,
        Rows,
    }
}
