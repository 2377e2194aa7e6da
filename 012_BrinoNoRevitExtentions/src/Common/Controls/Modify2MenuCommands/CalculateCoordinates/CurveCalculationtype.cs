namespace BrinoNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateCoordinates
{
    /// <summary>
    /// Which point is measured: Type1 lets the user choose; Type11-13 the start, middle and end
    /// point in shared coordinates, Type21-23 in project coordinates.
    /// </summary>
    public enum CurveCalculationtype
    {
        Type1,
        Type11,
        Type12,
        Type13,
        Type21,
        Type22,
        Type23,
    }
}
