using BrinoNo.Revit.Extentions.Utilities;

namespace BrinoNo.Revit.DynamicLegend
{
    /// <summary>
    /// Checks the installation before the ribbon is built: the package definition beside the
    /// add-in must be readable and must name this component. A fault is shown to the user.
    /// </summary>
    public static class CheckCurrentPackageAndSoftware
    {
        public static bool Check()
        {
            return PackageCheckUtilities.Check("Dynamic Legend", () => CurrentPackage.DefinitionFile, () => CurrentComponent.Component != null, () => CurrentComponentId.Id);
        }
    }
}
