namespace BrinoNo.CompoundStructureExtensions.Classes
{
    /// <summary>
    /// Which layers of a wall are looked at: all, the interior finishes or the exterior finishes.
    /// </summary>
    public enum LayerFunction
    {
        All,
        Internal,
        External
    }
}
