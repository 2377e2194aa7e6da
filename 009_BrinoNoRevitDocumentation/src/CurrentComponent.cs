using Ac.Products;

namespace BrinoNo.Revit.Documentation
{
    /// <summary>
    /// This add-in's component of the current package.
    /// </summary>
    public static class CurrentComponent
    {
        public static InstalledComponent InstalledComponent => CurrentPackage.InstalledPackage.GetComponent(CurrentComponentId.Id);

        public static Component Component => InstalledComponent?.Component;
    }
}
