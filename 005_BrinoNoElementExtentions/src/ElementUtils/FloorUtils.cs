namespace BrinoNo.ElementUtils
{
    public static class FloorUtils
    {
        /// <summary>
        /// A floor's span direction is taken from a line-based element hosted on it.
        /// </summary>
        public static bool SearchForHostedLineBasedSpanDirectionElement;

        public static bool RotateRoofSpanDirection90DegreeClockwise;
    }
}
