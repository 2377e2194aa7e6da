using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    /// <summary>
    /// Holds the configuration that a configuration window's commands change.
    /// </summary>
    public class ConfigManager
    {
        public ConfigManager(Document doc)
        {
            Doc = doc;
        }

        public Document Doc { get; }

        public IWorkShopmanager DefaultDefaultWorkShopmanager { get; set; }

        public IWorkShopmanager GetCurentConfig()
        {
            return DefaultDefaultWorkShopmanager;
        }
    }
}
