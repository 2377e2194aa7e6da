using Ac.Products;
using Ac.Revit.Menu;

namespace BrinoNo.Revit.Excel2R
{
    /// <summary>
    /// This add-in's component of the current package.
    /// </summary>
    public static class CurrentComponent
    {
        public static InstalledComponent InstalledComponent => CurrentPackage.InstalledPackage.GetComponent(CurrentComponentId.Id);

        public static Component Component => InstalledComponent?.Component;

        /// <summary>
        /// The main ribbon button shows the product image, or the update image when a newer build
        /// is waiting.
        /// </summary>
        public static void SetBitmapForMainButton(DropDownButton button, bool updateRequired)
        {
            button.Image = updateRequired ? Properties.Resources.RecommendedUpdate : Properties.Resources.E2R_16x16;
            button.LargeImage = updateRequired ? Properties.Resources.RecommendedUpdate : Properties.Resources.E2R_32x32;
        }
    }
}
