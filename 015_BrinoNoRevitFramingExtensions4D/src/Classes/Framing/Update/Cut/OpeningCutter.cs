namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public static class OpeningCutter
    {
        /// <summary>
        /// Steel members are cut at openings by separate end cuts.
        /// </summary>
        public static bool NewCuttingSystemForSteel;
    }
}
