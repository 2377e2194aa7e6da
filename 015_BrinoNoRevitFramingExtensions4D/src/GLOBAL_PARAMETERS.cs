using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.FramingExtensions4D
{
    public static class GLOBAL_PARAMETERS
    {
        /// <summary>
        /// The running tool is the wall framing tool.
        /// </summary>
        public static bool IsWallPlus { get; set; }

        /// <summary>
        /// The folder of the dimensioning configurations under the configuration root.
        /// </summary>
        public static string SDIM_CONFS_FOLDER_NAME { get; set; } = "Dimensions";

        /// <summary>
        /// The folder of the unit system the configurations are for: "Metric" or "Imperial".
        /// </summary>
        public static string CONF_PREFIX { get; set; } = "Metric";

        public static string GetRootFolderOfWorkshopAndDimensioning()
        {
            return ConfigAppDomain.GetValue("ApplicationData_ConfigsRootPath", ApplicationData.GetApplicationDataAndToolFolder());
        }

        /// <summary>
        /// The folder of the part split configurations.
        /// </summary>
        public static string GetSplitPartsConfigPath()
        {
            return System.IO.Path.Combine(GetRootFolderOfWorkshopAndDimensioning(), "Parts", CONF_PREFIX);
        }

        /// <summary>
        /// The folder of the sheathing split configurations.
        /// </summary>
        public static string GetSplitSheathingPartsConfigPath()
        {
            return System.IO.Path.Combine(GetRootFolderOfWorkshopAndDimensioning(), "Sheathing", CONF_PREFIX);
        }
    }
}
