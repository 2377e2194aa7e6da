using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D
{
    public static class GLOBAL_SETTINGS
    {
        /// <summary>
        /// The document the configuration windows read types and templates from.
        /// </summary>
        public static Document DocumentStatic { get; set; }

        /// <summary>
        /// Dimensioning runs through the framing tools' own system, which keeps no configurations
        /// in the smart assemblies cache.
        /// </summary>
        public static bool UseFramingDimensioningSystem { get; set; }

        /// <summary>
        /// Every node and tab of the configuration trees is shown, whatever the host.
        /// </summary>
        public static bool OPEN_ALL_TREE { get; set; }

        /// <summary>
        /// The running tool is the smart assemblies tool, whose views are kept turned as configured.
        /// </summary>
        public static bool IsSmartAssemblies { get; set; }
    }
}
