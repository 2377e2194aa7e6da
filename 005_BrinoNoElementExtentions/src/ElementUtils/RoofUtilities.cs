namespace BrinoNo.ElementUtils
{
    public static class RoofUtilities
    {
        /// <summary>
        /// A roof's span direction is taken from a line-based element hosted on it.
        /// </summary>
        public static bool SearchForHostedLineBasedSpanDirectionElement;

        public static bool RotateRoofSpanDirection90DegreeClockwise;
    }
}
