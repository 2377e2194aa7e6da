namespace BrinoNo.ElementUtils.WallUtils
{
    public static class WallSweepUtils
    {
        /// <summary>
        /// Walls are searched for the sweeps and reveals that run along them.
        /// </summary>
        public static bool CheckForWallSeepsAndReveals;
    }
}
