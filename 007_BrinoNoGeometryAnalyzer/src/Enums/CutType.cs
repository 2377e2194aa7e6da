namespace BrinoNo.GeometryAnalyzer.Enums
{
    /// <summary>
    /// Kind of machining a cut is translated into.
    /// </summary>
    public enum CutType
    {
        LongitudinalRipCut,
        SeatCut,
        RectangularRotatedHoleCut
    }
}
