namespace BrinoNo.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// What is done with a member that runs into a protected box: nothing, or it is moved out.
    /// </summary>
    public enum ElementIntersectsBoundingBoxResolveType
    {
        None,
        Move
    }
}
