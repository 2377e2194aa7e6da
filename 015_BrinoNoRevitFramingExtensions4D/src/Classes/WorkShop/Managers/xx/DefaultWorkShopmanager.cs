using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    /// <summary>
    /// A smart assembly configuration: the views made for an assembly and its sheet.
    /// </summary>
    public class DefaultWorkShopmanager : IWorkShopmanager
    {
        public string ConfigurationName { get; set; }

        public AssemblyViewConfig AssemblyViewsConfig { get; set; } = new AssemblyViewConfig();

        public AssemblyViewSheetConfigItem AssemblySheetConfig { get; set; } = new AssemblyViewSheetConfigItem();
    }
}
