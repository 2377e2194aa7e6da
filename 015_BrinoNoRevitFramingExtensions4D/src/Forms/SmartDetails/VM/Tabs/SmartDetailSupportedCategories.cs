/*
 * Tells the smart-details tabs which Revit categories need special handling.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public static class SmartDetailSupportedCategories
    {
        public static bool IfFabricationParts(BuiltInCategory category)
        {
            // True only for the four fabrication categories; every other category, plain ducts and
            // pipes included, gives false.
            return category == BuiltInCategory.OST_FabricationDuctwork ||
                   category == BuiltInCategory.OST_FabricationPipework ||
                   category == BuiltInCategory.OST_FabricationContainment ||
                   category == BuiltInCategory.OST_FabricationHangers;
        }
    }
}
