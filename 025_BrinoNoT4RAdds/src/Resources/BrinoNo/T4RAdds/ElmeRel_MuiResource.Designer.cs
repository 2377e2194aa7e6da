namespace BrinoNo.T4RAdds.Resources.BrinoNo.T4RAdds {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ElmeRel_MuiResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ElmeRel_MuiResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrinoNo.T4RAdds.Resources.BrinoNo.T4RAdds.BrinoNo.T4RAdds.MuiResource", typeof(ElmeRel_MuiResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string buttonReadMore {
            get {
                return ResourceManager.GetString("buttonReadMore", resourceCulture);
            }
        }
        
        internal static string comboBoxItemAllCategories {
            get {
                return ResourceManager.GetString("comboBoxItemAllCategories", resourceCulture);
            }
        }
        
        internal static string comboBoxItemBimTreeManager {
            get {
                return ResourceManager.GetString("comboBoxItemBimTreeManager", resourceCulture);
            }
        }
        
        internal static string comboBoxItemCutOpeningPro {
            get {
                return ResourceManager.GetString("comboBoxItemCutOpeningPro", resourceCulture);
            }
        }
        
        internal static string comboBoxItemFastDocumentation {
            get {
                return ResourceManager.GetString("comboBoxItemFastDocumentation", resourceCulture);
            }
        }
        
        internal static string comboBoxItemInsertElements {
            get {
                return ResourceManager.GetString("comboBoxItemInsertElements", resourceCulture);
            }
        }
        
        internal static string comboBoxItemMEPEngineeringPro {
            get {
                return ResourceManager.GetString("comboBoxItemMEPEngineeringPro", resourceCulture);
            }
        }
        
        internal static string comboBoxItemMetalFramingPro {
            get {
                return ResourceManager.GetString("comboBoxItemMetalFramingPro", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSmartAssemblies {
            get {
                return ResourceManager.GetString("comboBoxItemSmartAssemblies", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSmartBrowserPro {
            get {
                return ResourceManager.GetString("comboBoxItemSmartBrowserPro", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSmartDetails {
            get {
                return ResourceManager.GetString("comboBoxItemSmartDetails", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSmartModelling {
            get {
                return ResourceManager.GetString("comboBoxItemSmartModelling", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSustainableDesign {
            get {
                return ResourceManager.GetString("comboBoxItemSustainableDesign", resourceCulture);
            }
        }
        
        internal static string comboBoxItemT4RAddons {
            get {
                return ResourceManager.GetString("comboBoxItemT4RAddons", resourceCulture);
            }
        }
        
        internal static string comboBoxItemT4RFreeAddons {
            get {
                return ResourceManager.GetString("comboBoxItemT4RFreeAddons", resourceCulture);
            }
        }
        
        internal static string comboBoxItemWoodFraming {
            get {
                return ResourceManager.GetString("comboBoxItemWoodFraming", resourceCulture);
            }
        }
        
        internal static string labelProductBimTreeManager {
            get {
                return ResourceManager.GetString("labelProductBimTreeManager", resourceCulture);
            }
        }
        
        internal static string labelProductBuildingCostEstimation {
            get {
                return ResourceManager.GetString("labelProductBuildingCostEstimation", resourceCulture);
            }
        }
        
        internal static string labelProductBuildingEnergy {
            get {
                return ResourceManager.GetString("labelProductBuildingEnergy", resourceCulture);
            }
        }
        
        internal static string labelProductBuildingEnergyPerformance {
            get {
                return ResourceManager.GetString("labelProductBuildingEnergyPerformance", resourceCulture);
            }
        }
        
        internal static string labelProductBuildingInformationDetailing {
            get {
                return ResourceManager.GetString("labelProductBuildingInformationDetailing", resourceCulture);
            }
        }
        
        internal static string labelProductCutOpening {
            get {
                return ResourceManager.GetString("labelProductCutOpening", resourceCulture);
            }
        }
        
        internal static string labelProductCutOpeningLT {
            get {
                return ResourceManager.GetString("labelProductCutOpeningLT", resourceCulture);
            }
        }
        
        internal static string labelProductCutOpeningPro {
            get {
                return ResourceManager.GetString("labelProductCutOpeningPro", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionBimTreeManager {
            get {
                return ResourceManager.GetString("labelProductDescriptionBimTreeManager", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionBuildingCostEstimation {
            get {
                return ResourceManager.GetString("labelProductDescriptionBuildingCostEstimation", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionBuildingEnergy {
            get {
                return ResourceManager.GetString("labelProductDescriptionBuildingEnergy", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionBuildingEnergyPerformance {
            get {
                return ResourceManager.GetString("labelProductDescriptionBuildingEnergyPerformance", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionBuildingInformationDetailing {
            get {
                return ResourceManager.GetString("labelProductDescriptionBuildingInformationDetailing", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionCutOpening {
            get {
                return ResourceManager.GetString("labelProductDescriptionCutOpening", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionCutOpeningLT {
            get {
                return ResourceManager.GetString("labelProductDescriptionCutOpeningLT", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionCutOpeningPro {
            get {
                return ResourceManager.GetString("labelProductDescriptionCutOpeningPro", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionDynamicLegend {
            get {
                return ResourceManager.GetString("labelProductDescriptionDynamicLegend", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionExcel2Revit {
            get {
                return ResourceManager.GetString("labelProductDescriptionExcel2Revit", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionFloorM {
            get {
                return ResourceManager.GetString("labelProductDescriptionFloorM", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionInsertElements {
            get {
                return ResourceManager.GetString("labelProductDescriptionInsertElements", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionMetalFramingPro {
            get {
                return ResourceManager.GetString("labelProductDescriptionMetalFramingPro", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionQuickDimension {
            get {
                return ResourceManager.GetString("labelProductDescriptionQuickDimension", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionQuickTable {
            get {
                return ResourceManager.GetString("labelProductDescriptionQuickTable", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionRafter {
            get {
                return ResourceManager.GetString("labelProductDescriptionRafter", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionRafterM {
            get {
                return ResourceManager.GetString("labelProductDescriptionRafterM", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionRASManager {
            get {
                return ResourceManager.GetString("labelProductDescriptionRASManager", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionRHeating {
            get {
                return ResourceManager.GetString("labelProductDescriptionRHeating", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionSmartAssemblies {
            get {
                return ResourceManager.GetString("labelProductDescriptionSmartAssemblies", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionSmartBrowser {
            get {
                return ResourceManager.GetString("labelProductDescriptionSmartBrowser", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionSmartBrowserFree {
            get {
                return ResourceManager.GetString("labelProductDescriptionSmartBrowserFree", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionSmartBrowserPro {
            get {
                return ResourceManager.GetString("labelProductDescriptionSmartBrowserPro", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionSmartDetails {
            get {
                return ResourceManager.GetString("labelProductDescriptionSmartDetails", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionSmartDiffuser {
            get {
                return ResourceManager.GetString("labelProductDescriptionSmartDiffuser", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionSmartFloors {
            get {
                return ResourceManager.GetString("labelProductDescriptionSmartFloors", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionSmartHangers {
            get {
                return ResourceManager.GetString("labelProductDescriptionSmartHangers", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionSmartSheets {
            get {
                return ResourceManager.GetString("labelProductDescriptionSmartSheets", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionSmartSprinklers {
            get {
                return ResourceManager.GetString("labelProductDescriptionSmartSprinklers", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionSmartWalls {
            get {
                return ResourceManager.GetString("labelProductDescriptionSmartWalls", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionSortCope {
            get {
                return ResourceManager.GetString("labelProductDescriptionSortCope", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionSortMark {
            get {
                return ResourceManager.GetString("labelProductDescriptionSortMark", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionTruss {
            get {
                return ResourceManager.GetString("labelProductDescriptionTruss", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionTrussM {
            get {
                return ResourceManager.GetString("labelProductDescriptionTrussM", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionUValue {
            get {
                return ResourceManager.GetString("labelProductDescriptionUValue", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionWall {
            get {
                return ResourceManager.GetString("labelProductDescriptionWall", resourceCulture);
            }
        }
        
        internal static string labelProductDescriptionWallM {
            get {
                return ResourceManager.GetString("labelProductDescriptionWallM", resourceCulture);
            }
        }
        
        internal static string labelProductDynamicLegend {
            get {
                return ResourceManager.GetString("labelProductDynamicLegend", resourceCulture);
            }
        }
        
        internal static string labelProductExcel2Revit {
            get {
                return ResourceManager.GetString("labelProductExcel2Revit", resourceCulture);
            }
        }
        
        internal static string labelProductFloor {
            get {
                return ResourceManager.GetString("labelProductFloor", resourceCulture);
            }
        }
        
        internal static string labelProductFloorM {
            get {
                return ResourceManager.GetString("labelProductFloorM", resourceCulture);
            }
        }
        
        internal static string labelProductInsertElements {
            get {
                return ResourceManager.GetString("labelProductInsertElements", resourceCulture);
            }
        }
        
        internal static string labelProductMetalFramingPRO {
            get {
                return ResourceManager.GetString("labelProductMetalFramingPRO", resourceCulture);
            }
        }
        
        internal static string labelProductName {
            get {
                return ResourceManager.GetString("labelProductName", resourceCulture);
            }
        }
        
        internal static string labelProductQuickDimension {
            get {
                return ResourceManager.GetString("labelProductQuickDimension", resourceCulture);
            }
        }
        
        internal static string labelProductQuickTable {
            get {
                return ResourceManager.GetString("labelProductQuickTable", resourceCulture);
            }
        }
        
        internal static string labelProductRafter {
            get {
                return ResourceManager.GetString("labelProductRafter", resourceCulture);
            }
        }
        
        internal static string labelProductRafterM {
            get {
                return ResourceManager.GetString("labelProductRafterM", resourceCulture);
            }
        }
        
        internal static string labelProductRASManager {
            get {
                return ResourceManager.GetString("labelProductRASManager", resourceCulture);
            }
        }
        
        internal static string labelProductRHeating {
            get {
                return ResourceManager.GetString("labelProductRHeating", resourceCulture);
            }
        }
        
        internal static string labelProductSmartAssemblies {
            get {
                return ResourceManager.GetString("labelProductSmartAssemblies", resourceCulture);
            }
        }
        
        internal static string labelProductSmartBrowser {
            get {
                return ResourceManager.GetString("labelProductSmartBrowser", resourceCulture);
            }
        }
        
        internal static string labelProductSmartBrowserFree {
            get {
                return ResourceManager.GetString("labelProductSmartBrowserFree", resourceCulture);
            }
        }
        
        internal static string labelProductSmartBrowserPro {
            get {
                return ResourceManager.GetString("labelProductSmartBrowserPro", resourceCulture);
            }
        }
        
        internal static string labelProductSmartDetails {
            get {
                return ResourceManager.GetString("labelProductSmartDetails", resourceCulture);
            }
        }
        
        internal static string labelProductSmartDiffuser {
            get {
                return ResourceManager.GetString("labelProductSmartDiffuser", resourceCulture);
            }
        }
        
        internal static string labelProductSmartFloors {
            get {
                return ResourceManager.GetString("labelProductSmartFloors", resourceCulture);
            }
        }
        
        internal static string labelProductSmartHangers {
            get {
                return ResourceManager.GetString("labelProductSmartHangers", resourceCulture);
            }
        }
        
        internal static string labelProductSmartSheets {
            get {
                return ResourceManager.GetString("labelProductSmartSheets", resourceCulture);
            }
        }
        
        internal static string labelProductSmartSprinklers {
            get {
                return ResourceManager.GetString("labelProductSmartSprinklers", resourceCulture);
            }
        }
        
        internal static string labelProductSmartWalls {
            get {
                return ResourceManager.GetString("labelProductSmartWalls", resourceCulture);
            }
        }
        
        internal static string labelProductSortCope {
            get {
                return ResourceManager.GetString("labelProductSortCope", resourceCulture);
            }
        }
        
        internal static string labelProductSortMark {
            get {
                return ResourceManager.GetString("labelProductSortMark", resourceCulture);
            }
        }
        
        internal static string labelProductTruss {
            get {
                return ResourceManager.GetString("labelProductTruss", resourceCulture);
            }
        }
        
        internal static string labelProductTrussM {
            get {
                return ResourceManager.GetString("labelProductTrussM", resourceCulture);
            }
        }
        
        internal static string labelProductUValue {
            get {
                return ResourceManager.GetString("labelProductUValue", resourceCulture);
            }
        }
        
        internal static string labelProductWall {
            get {
                return ResourceManager.GetString("labelProductWall", resourceCulture);
            }
        }
        
        internal static string labelProductWallM {
            get {
                return ResourceManager.GetString("labelProductWallM", resourceCulture);
            }
        }
    }
}
