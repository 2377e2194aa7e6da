namespace BrinoNo.Revit.SmartDimensions.Forms
{
    /// <summary>
    /// One active dimension chain of the wall dimensioning presets: which references the chain
    /// measures. Serialized as a list to PreselectedWallsDimensioningSettings.Xml.
    /// </summary>
    public class DimensionLineSettings
    {
        public bool walls;
        public bool wallEnds;
        public bool intersectingWalls;
        public bool openings;
        public bool grids;

        public DimensionLineSettings()
        {
        }
    }
}
