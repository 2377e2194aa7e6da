// Stand-in for the maker's Ac.Products.Licence.Manager: a package's licence state (never licensed here) and the about box of a product, written out as one dialog and not waited for.
using System;

namespace Ac.Products.Licence
{
    public static class Manager
    {
        /// <summary>
        /// Licences are held by the network licence server, which grants none here.
        /// </summary>
        public static LicenceState GetLicenceState(Package package) => LicenceState.Unlicensed;

        public static void ShowAboutInfo(InstalledPackage installedPackage, Package package, string componentId, string aboutText, bool showLicenceButton)
        {
            Component component = package?.Components.Find(c => c.Definition.Id == componentId);
            string title = component?.DisplayName ?? package?.DisplayName ?? componentId;
            string version = package == null ? string.Empty
                : string.Format(" {0}.{1}.{2}", package.Definition.VersionMajor, package.VersionMinor, package.VersionBuild);
            Console.WriteLine("Dialog [About] {0}{1} ({2}): {3}{4}", title, version, installedPackage?.Language ?? "en", aboutText ?? string.Empty,
                showLicenceButton ? " [Licence...]" : string.Empty);
        }
    }
}
