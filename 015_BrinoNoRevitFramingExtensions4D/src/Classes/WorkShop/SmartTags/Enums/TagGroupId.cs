namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    /// <summary>
    /// Group of a rule that has no category; each group also goes by the name the tagging engine
    /// uses for it.
    /// </summary>
    public enum TagGroupId
    {
        PointFaceBased = 1,
        PointBasedElement = 2,
        HostedPointBaseDetails = 3,
        Columns = 4,
        LineBased = 6,

        SpecGroup = PointFaceBased,
        HorzRev = PointBasedElement,
        HorzHostedOrientedElem = HostedPointBaseDetails,
        HorzFamily = Columns,
        HorzWallCols = LineBased
    }
}
