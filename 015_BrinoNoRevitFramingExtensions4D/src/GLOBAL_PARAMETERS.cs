using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.FramingExtensions4D
{
    public static class GLOBAL_PARAMETERS
    {
        public static string GetRootFolderOfWorkshopAndDimensioning()
        {
            return ConfigAppDomain.GetValue("ApplicationData_ConfigsRootPath", ApplicationData.GetApplicationDataAndToolFolder());
        }
    }
}
