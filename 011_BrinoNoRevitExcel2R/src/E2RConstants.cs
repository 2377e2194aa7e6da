namespace BrinoNo.Revit.Excel2R
{
    public static class E2RConstants
    {
        /// <summary>
        /// The add-in's configuration file in the tool's application data folder.
        /// </summary>
        public const string File_Config = "Excel2RConfig.xml";
    }
}
