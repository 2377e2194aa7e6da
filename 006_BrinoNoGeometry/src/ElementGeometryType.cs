namespace BrinoNo.Geometry
{
    /// <summary>
    /// What an element's geometry is made of.
    /// </summary>
    public enum ElementGeometryType
    {
        geGeometryInstance,
        Solid,
        Mesh,
        FACE
    }
}
