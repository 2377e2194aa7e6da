namespace BrinoNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// The kinds of insert rules: around windows, at room points, skirting, on ceilings, along
    /// MEP runs, near doors, on faces and sized under windows.
    /// </summary>
    public enum ElementInserRulesType
    {
        UnderWindowFurthest,
        LacationPointCenter,
        Plintus,
        Ceiling,
        LineAtBothSides,
        LineLeft,
        LineRight,
        LineBetween,
        ParamLinearElementNone,
        ParamLinearElementLeft,
        NearDoors,
        PointFace
    }
}
