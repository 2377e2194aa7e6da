namespace BrinoNo.Revit.FramingExtensions4D
{
    public static class GLOBAL_STATE
    {
        /// <summary>
        /// The name of the tool whose settings are in use, e.g. "SmartViews".
        /// </summary>
        public static string CommonSettingFolderName { get; set; } = string.Empty;
    }
}
