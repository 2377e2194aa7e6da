using System.Drawing;

namespace BrinoNo.Revit.SmartSheets.UserControls
{
    /// <summary>
    /// One add-on of the catalogue: its name and description keys in the add-ons' texts, its logo
    /// and the catalogue categories it is listed under.
    /// </summary>
    public class EvbeVikItem
    {
        public EvbeVikItem(string product, string logo, string solution, bool free)
        {
            Product = product;
            Logo = logo;
            Solution = solution;
            Free = free;
        }

        public string Product { get; }

        public string Logo { get; }

        /// <summary>
        /// The BIM solution the add-on belongs to.
        /// </summary>
        public string Solution { get; }

        public bool Free { get; }

        public string Name => Ac.Mui.Localization.GetString("labelProduct" + Product);

        public string Description => Ac.Mui.Localization.GetString("labelProductDescription" + Product);

        public Image GetLogo() =>
            Logo == null ? null : UserControlT4R.AddOnResources.GetObject(Logo) as Image;
    }
}
