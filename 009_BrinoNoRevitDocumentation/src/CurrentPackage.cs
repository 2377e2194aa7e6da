using System.IO;
using Ac.Products;

namespace BrinoNo.Revit.Documentation
{
    /// <summary>
    /// The package this add-in was installed with, read once from the package definition file
    /// that ships beside the assembly.
    /// </summary>
    public static class CurrentPackage
    {
        public const string DefinitionFileName = "BrinoNo.Revit.Documentation.package.xml";

        private static InstalledPackage _installedPackage;

        public static string DefinitionFile =>
            Path.Combine(Path.GetDirectoryName(typeof(CurrentPackage).Assembly.Location) ?? string.Empty, DefinitionFileName);

        public static InstalledPackage InstalledPackage => _installedPackage ?? (_installedPackage = InstalledPackage.Load(DefinitionFile));

        public static Package Package => InstalledPackage.Package;
    }
}
