/*
 * Supplies the localized text for each category item offered in a combo box, one public static
 * string per category, each fetched by its resource key through Localization.GetString.
 */
using System.Text;
using Ac.Mui;

namespace BrinoNo.T4RAdds
{
    /// <summary>
    /// All fields are set together when the type is first used, so each value reflects the
    /// localization in effect at that moment and is not refreshed afterwards.
    /// </summary>
    public class GlobalConstants
    {
        public static string AllCategories = Localization.GetString("comboBoxItemAllCategories");
        public static string T4RAddons = Localization.GetString("comboBoxItemT4RAddons");
        public static string T4RFreeAddons = Localization.GetString("comboBoxItemT4RFreeAddons");
        public static string SmartModelling = Localization.GetString("comboBoxItemSmartModelling");
        public static string FastDocumentation = Localization.GetString("comboBoxItemFastDocumentation");
        public static string BimTreeManager = Localization.GetString("comboBoxItemBimTreeManager");
        public static string SmartAssemblies = Localization.GetString("comboBoxItemSmartAssemblies");
        /// <summary>
        /// Unlike the other lookups, this call also passes the literal label as a second argument.
        /// </summary>
        public static string SmartDetails = Localization.GetString("comboBoxItemSmartDetails", "Smart Details");
        public static string MetalFramingPRO = Localization.GetString("comboBoxItemMetalFramingPro");
        public static string CutOpeningPro = Localization.GetString("comboBoxItemCutOpeningPro");
        public static string SustainableDesign = Localization.GetString("comboBoxItemSustainableDesign");
        public static string WoodFraming = Localization.GetString("comboBoxItemWoodFraming");
        public static string MEPEngineeringPro = Localization.GetString("comboBoxItemMEPEngineeringPro");
        public static string SmartBrowserPro = Localization.GetString("comboBoxItemSmartBrowserPro");
        public static string InsertElements = Localization.GetString("comboBoxItemInsertElements");
    }
}
