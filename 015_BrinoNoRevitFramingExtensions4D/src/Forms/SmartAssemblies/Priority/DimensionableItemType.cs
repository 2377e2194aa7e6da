namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// The kinds of items of an assembly that get dimension lines, in the order of their priority.
    /// </summary>
    public enum DimensionableItemType
    {
        Unknown,
        HostedMasses,
        HostedElements,
        HostedSteelElements,
        Openings,
        ClosedLoopHoles,
        TotalDimenison,
        CutOpeningByDepth,
        CutOpeningNonStandart,
        CutHole,
        Rebar
    }
}
