using System.IO;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    /// <summary>
    /// The smart assembly configurations: one XML file each, named after the configuration, in the
    /// folder of smart assemblies under the root of the workshop and dimensioning configurations.
    /// </summary>
    public class AssemblyViewConfigRepository
    {
        public const string FolderName = "SmartAssemblies";

        public static AssemblyViewConfigRepository GetRepository(Document doc)
        {
            return new AssemblyViewConfigRepository();
        }

        public static string GetPath()
        {
            return Path.Combine(GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning(), FolderName);
        }

        /// <summary>
        /// The configuration of the name; null when there is none.
        /// </summary>
        public DefaultWorkShopmanager GetConfiguration(string name)
        {
            var file = Path.Combine(GetPath(), name + ".xml");
            return File.Exists(file) ? ApplicationData.DeserializeXmlFromPath(typeof(DefaultWorkShopmanager), file) as DefaultWorkShopmanager : null;
        }

        public void Save(DefaultWorkShopmanager configuration)
        {
            Directory.CreateDirectory(GetPath());
            ApplicationData.SerializeXmlWithPath(configuration, Path.Combine(GetPath(), configuration.ConfigurationName + ".xml"));
        }
    }
}
