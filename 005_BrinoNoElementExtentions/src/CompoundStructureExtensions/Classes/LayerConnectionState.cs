namespace BrinoNo.CompoundStructureExtensions.Classes
{
    /// <summary>
    /// What a layer does where it meets a layer of the other wall at a join.
    /// </summary>
    public enum LayerConnectionState
    {
        None,
        Pass,
        Connects,
        AlreadyOccupied
    }
}
