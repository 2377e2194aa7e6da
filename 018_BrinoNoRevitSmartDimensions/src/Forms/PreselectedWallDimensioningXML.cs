namespace BrinoNo.Revit.SmartDimensions.Forms
{
    /// <summary>
    /// File of the wall dimensioning presets in the application data folder.
    /// </summary>
    public static class PreselectedWallDimensioningXML
    {
        public static string xmlFileName = "PreselectedWallDimensioningProfiles.xml";
    }
}
