/*
 * Starts the add-in inside Revit: it resets the culture, returns Failed when the package and
 * software check fails, chooses the UI language, then builds the ribbon and marks it as created
 * from startup.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.Excel2R.Applications
{
    [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class StartUp : IExternalApplication
    {
        /// <summary>
        /// False by default, so the language comes from config with "en" as the default rather than
        /// from the current culture.
        /// </summary>
        public static bool useCurrentCultureInfoToSetLanguage = false;

        public Autodesk.Revit.UI.Result OnStartup(global::Autodesk.Revit.UI.UIControlledApplication application)
        {
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();

            if (!CheckCurrentPackageAndSoftware.Check())
            {
                return Autodesk.Revit.UI.Result.Failed;
            }

            Ac.Mui.Localization.Language = useCurrentCultureInfoToSetLanguage
                ? RegionUtils.GetCurrentCultureInfoTwoLettersForLanguageSet()
                : BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");
            // Set before Create so that CreateRibbon runs its version check on this path.
            Menu.CreateMenu.InitializedFromRevitStartUp = true;
            Menu.CreateMenu.Create(application);
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        public Autodesk.Revit.UI.Result OnShutdown(global::Autodesk.Revit.UI.UIControlledApplication application)
        {
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
