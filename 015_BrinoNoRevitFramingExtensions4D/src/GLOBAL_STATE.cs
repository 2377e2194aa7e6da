using System;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace BrinoNo.Revit.FramingExtensions4D
{
    public static class GLOBAL_STATE
    {
        /// <summary>
        /// The name of the tool whose settings are in use, e.g. "SmartViews".
        /// </summary>
        public static string CommonSettingFolderName { get; set; } = string.Empty;

        /// <summary>
        /// The kind of host the running tool works on.
        /// </summary>
        public static FrameHostType FRAME_HOST_TYPE { get; set; } = FrameHostType.Undefined;

        /// <summary>
        /// Whether the running tool frames in metal (steel) rather than wood.
        /// </summary>
        public static bool IsSteelTool()
        {
            return CommonSettingFolderName.IndexOf("Steel", StringComparison.OrdinalIgnoreCase) >= 0
                || CommonSettingFolderName.IndexOf("Metal", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Whether the running tool frames roofs.
        /// </summary>
        public static bool IsRoof()
        {
            return CommonSettingFolderName.IndexOf("Roof", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Whether the running tool places concrete elements.
        /// </summary>
        public static bool IsConcreteTool()
        {
            return CommonSettingFolderName.IndexOf("Concrete", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The name of the host the running tool frames: "Wall", "Floor" or "Roof".
        /// </summary>
        public static string GetFrameHostString()
        {
            return IsRoof() ? "Roof" : FRAME_HOST_TYPE == FrameHostType.WallFrame ? "Wall" : "Floor";
        }
    }
}
