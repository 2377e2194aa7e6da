using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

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
        /// Whether the running tool frames in concrete.
        /// </summary>
        public static bool IsConcreteTool()
        {
            return CommonSettingFolderName.IndexOf("Concrete", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool IsWoodTool()
        {
            return !IsSteelTool() && !IsConcreteTool();
        }

        public static bool IsWall()
        {
            return FRAME_HOST_TYPE == FrameHostType.WallFrame;
        }

        /// <summary>
        /// Roofs are framed by the floor tools whose settings are the roof's.
        /// </summary>
        public static bool IsRoof()
        {
            return FRAME_HOST_TYPE == FrameHostType.FloorFrame
                && CommonSettingFolderName.IndexOf("Roof", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool IsFloor()
        {
            return FRAME_HOST_TYPE == FrameHostType.FloorFrame && !IsRoof();
        }

        /// <summary>
        /// The category of the hosts the running tool frames: walls unless it frames floors or roofs.
        /// </summary>
        public static BuiltInCategory GetBuiltinCategoryOfTool()
        {
            return IsRoof() ? BuiltInCategory.OST_Roofs : IsFloor() ? BuiltInCategory.OST_Floors : BuiltInCategory.OST_Walls;
        }

        /// <summary>
        /// The host category of the running tool, with parts, which frame members may stand on,
        /// when includeParts is set.
        /// </summary>
        public static List<BuiltInCategory> GetBuiltinCategoriesOfTool(bool includeParts)
        {
            var result = new List<BuiltInCategory> { GetBuiltinCategoryOfTool() };
            if (includeParts)
                result.Add(BuiltInCategory.OST_Parts);
            return result;
        }

        /// <summary>
        /// The name of the host the running tool frames: "Wall", "Floor" or "Roof".
        /// </summary>
        public static string GetFrameHostString()
        {
            return IsRoof() ? "Roof" : FRAME_HOST_TYPE == FrameHostType.WallFrame ? "Wall" : "Floor";
        }

        public static bool IsFloorConcrete()
        {
            return FRAME_HOST_TYPE == FrameHostType.FloorFrame && IsConcreteTool();
        }

        /// <summary>
        /// Tells whether an element is a host the running tool frames.
        /// </summary>
        public static Func<Element, bool> IsValidFrameHostPredicate()
        {
            switch (FRAME_HOST_TYPE)
            {
                case FrameHostType.WallFrame:
                    return e => e is Wall;
                case FrameHostType.FloorFrame:
                    return IsRoof() ? (Func<Element, bool>)(e => e is RoofBase) : e => e is Floor;
                default:
                    return e => e is HostObject;
            }
        }

        /// <summary>
        /// Settings of the framing assemblies that the running tool applies over the tool settings;
        /// null when it has none.
        /// </summary>
        public static IFramingAssembliesDynamicSettings FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS { get; set; }
    }
}
