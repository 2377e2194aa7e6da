namespace BrinoNo.SplitExtentions
{
    /// <summary>
    /// How a part is split into pieces.
    /// </summary>
    public class SplitSettings
    {
    }
}
