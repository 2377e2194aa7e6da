/*
 * Revit add-in entry point: on startup it restores the thread culture, checks the installed
 * package, sets the UI localization language from that package and builds the ribbon menu.
 * Shutdown does nothing and reports success.
 */
using Ac.Mui.Utils;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Menu;
using BrinoNo.FileSystem.Package;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.FramingDimensioning.Plugin.Managers.Menu;

namespace BrinoNo.Revit.Documentation.Applications
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class StartUp : IExternalApplication
    {
        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication application)
        {
            Culture.ResetCurrentCultureToOriginal();

            //Provera da li je paket ispravno instaliran
            if (!CheckCurrentPackageAndSoftware.Check())
            {
                // Returning Failed here skips both the language setting and the menu creation.
                return Result.Failed;
            }
            Ac.Mui.Localization.Language = CurrentPackage.InstalledPackage.Language;
            
            CreateMenu.Create(application);

            return Result.Succeeded;
        }
    }
}
