namespace BrinoNo.CommonControls.DTO
{
    /// <summary>
    /// Where a configurations folder lives.
    /// </summary>
    public enum PathType
    {
        Local,
        Network
    }
}
