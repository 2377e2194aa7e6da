/*
 * Revit command that shows the product's About dialog. Execute passes the application to Start.
 * Start first sets up the app-domain configuration from the current UI language, the product
 * resources and the help address. It then resets the culture, picks the UI language, loads the
 * localized about text and hands it to the about display along with package and component
 * identifiers.
 */
using Ac.AppApi.Controllers.Interfaces;
using Ac.Mui.Utils;
using Ac.Products.Licence;
using BrinoNo.Revit.Extentions.Licencing;
using BrinoNo.Revit.SmartDimensions.Common;
using BrinoNo.Revit.SmartDimensions.Properties;
using BrinoNo.Utilities.AppDomainUtils;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


namespace BrinoNo.Revit.SmartDimensions.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), JournalingAttribute(JournalingMode.UsingCommandData)]
    public class About : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }
       
        public Result Start(UIApplication UiApp)
        {
            ConfigAppDomain.InitAppDomain(Ac.Mui.Localization.Language, Resources.ApplicationData_ProductDOC2, Resources.ApplicationData_SubProductDOC2, Utility.GetHelpUrl());
            Culture.ResetCurrentCultureToOriginal();
            // The language is set before the lookup on the next line, so labelAboutText is read in
            // the newly chosen language; "en" is the argument passed as the default.
            Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
            var licenceDescription = Ac.Mui.Localization.GetString("labelAboutText");
            Manager.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package, CurrentComponentId.Id, licenceDescription, LicencingManager.ShowLicButton); 
            // Succeeded is returned unconditionally; an exception from the calls above is not
            // caught here.
            return Result.Succeeded;
        }
    }


}
