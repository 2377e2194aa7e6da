using Autodesk.Revit.DB;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.StartUp
{
    public static class FramingStartupUtils
    {
        /// <summary>
        /// Configurations and the library are taken from the folders of the document's unit
        /// system.
        /// </summary>
        public static void InitalizeLibraryTypeByMetricImperial(Document doc)
        {
            GLOBAL_PARAMETERS.CONF_PREFIX = doc.DisplayUnitSystem == DisplayUnit.IMPERIAL ? "Imperial" : "Metric";
            ConfigAppDomain.SetComponentLibraryUnitType(GLOBAL_PARAMETERS.CONF_PREFIX);
        }
    }
}
