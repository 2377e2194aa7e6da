/*
 * Opens a help web page from Revit. Execute passes the UI application to Start, which asks
 * GetHelpURL for an address, hands it to HttpLinkLauncher.OpenLink, then reports success.
 */
using Ac.AppApi.Controllers.Interfaces;
using Ac.Gui.Controls;
using BrinoNo.Revit.SmartDimensions.Core;
using BrinoNo.Utilities.AppDomainUtils;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SmartDimensions.Commands
{
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	[Journaling(JournalingMode.NoCommandData)]
	public class EHelpWeb : IExternalCommand, ISmartRevitAppWithResult
	{
		public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
		{			
			return Start(commandData.Application);
		}

        /// <summary>
        /// Returns the first usable address in this order: the ConfigAppDomain help address when it
        /// is not null, empty or whitespace; otherwise the component's EHelpUrl parameter when it
        /// is not null, even if it is empty; otherwise the fixed fallback.
        /// </summary>
        public static string GetHelpURL()
        {
            if (!string.IsNullOrWhiteSpace(ConfigAppDomain.GetHelpAdress(CurrentComponent.Component)))
            {
                return ConfigAppDomain.GetHelpAdress(CurrentComponent.Component);
            }
            else if (CurrentComponent.Component.Parameters.GetValue("EHelpUrl") != null)
            {
                return CurrentComponent.Component.Parameters.GetValue("EHelpUrl");
            }
            else
            {
                return "http://www.vendor.example/products/evbevik/quick-dimensions/e-help";
            }
        }

		public Result Start(UIApplication UiApp)
		{	
			HttpLinkLauncher.OpenLink(GetHelpURL());
            // Succeeded is returned whatever OpenLink did.
            return Autodesk.Revit.UI.Result.Succeeded;
		}
	}
}
