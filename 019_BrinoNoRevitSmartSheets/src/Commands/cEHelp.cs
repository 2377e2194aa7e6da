using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.SmartSheets.Commands
{
    public class cEHelp
    {
        /// <summary>
        /// The configured help address, else the component's EHelpUrl parameter.
        /// </summary>
        public static string GetHelpURL()
        {
            string address = ConfigAppDomain.GetHelpAdress(CurrentComponent.Component);
            return string.IsNullOrWhiteSpace(address) ? CurrentComponent.Component?.Parameters.GetValue("EHelpUrl") : address;
        }
    }
}
