namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    /// <summary>
    /// How an element is seen in a view, by the view axis its direction runs along: along the
    /// view direction (Plan), the right direction (Section) or the up direction (Elevation).
    /// </summary>
    public enum ElementViewType
    {
        Undefined = -1,
        Plan,
        Section,
        SectionView = Section,
        Elevation
    }
}
