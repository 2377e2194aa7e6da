using Autodesk.Revit.DB;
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

        /// <summary>
        /// The unit system the tool's defaults are for.
        /// </summary>
        public static DisplayUnit DUT { get; set; } = DisplayUnit.METRIC;

        /// <summary>
        /// Framing member parameters: how far a split plate runs past its split at its start and
        /// end (feet).
        /// </summary>
        public static string SPLIT_LENGTHEN_START = "FM Split Lengthen Start";
        public static string SPLIT_LENGTHEN_END = "FM Split Lengthen End";

        /// <summary>
        /// The cut angles (radians) of a plate's or nogging's start and end, and of the ends of
        /// plates whose cuts are driven by formulas (_T).
        /// </summary>
        public static string SLOPE_START = "FM Slope Start";
        public static string SLOPE_END = "FM Slope End";
        public static string SLOPE_START_T = "FM Slope Start T";
        public static string SLOPE_END_T = "FM Slope End T";

        /// <summary>
        /// The cut angles (radians) of a stud's bottom and top.
        /// </summary>
        public static string SLOPE_BOTTOM = "FM Slope Bottom";
        public static string SLOPE_TOP = "FM Slope Top";

        /// <summary>
        /// The angles (radians) of the cutting element's face at a member's start and end, in the
        /// plane across the member.
        /// </summary>
        public static string CUT_SLOPE_START = "FM Cut Slope Start";
        public static string CUT_SLOPE_END = "FM Cut Slope End";

        /// <summary>
        /// The number of a vertical member along its frame, and the side its braces are inserted
        /// from.
        /// </summary>
        public static string SIDING_NUMBER = "FM Siding Number";
        public static string BRACE_INSERT_LEFT = "FM Brace Insert Left";
        public static string BRACE_INSERT_RIGHT = "FM Brace Insert Right";

        /// <summary>
        /// The use of a beam (e.g. "Girder Joist").
        /// </summary>
        public static string BEAM_USAGE = "FM Beam Usage";

        /// <summary>
        /// Marks the vertical segments that stand at a frame's sides.
        /// </summary>
        public static string TMP_SIDE_TAG = "Side";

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
