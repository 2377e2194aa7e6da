using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Application;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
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

        /// <summary>
        /// The configurations of the folder, by name.
        /// </summary>
        public List<DefaultWorkShopmanager> GetConfigurations()
        {
            return !Directory.Exists(GetPath()) ? new List<DefaultWorkShopmanager>()
                : Directory.GetFiles(GetPath(), "*.xml").Select(x => ApplicationData.DeserializeXmlFromPath(typeof(DefaultWorkShopmanager), x, true) as DefaultWorkShopmanager)
                    .Where(x => !string.IsNullOrEmpty(x?.ConfigurationName)).OrderBy(x => x.ConfigurationName).ToList();
        }

        /// <summary>
        /// The configuration chosen last, else the first one; null when there is none.
        /// </summary>
        public DefaultWorkShopmanager GetDefaultConfiguration()
        {
            var chosen = new ConfigurationFileRepository<AppSettings>(GetPath()).Get().FirstOrDefault()?.LastUsedConfigurationName;
            var configurations = GetConfigurations();
            return configurations.FirstOrDefault(x => x.ConfigurationName == chosen) ?? configurations.FirstOrDefault();
        }

        public void SetDefaultConfiguration(string name)
        {
            new ConfigurationFileRepository<AppSettings>(GetPath()).Save(new AppSettings { Name = "AppSettings", LastUsedConfigurationName = name });
        }

        public void Save(DefaultWorkShopmanager configuration)
        {
            Directory.CreateDirectory(GetPath());
            ApplicationData.SerializeXmlWithPath(configuration, Path.Combine(GetPath(), configuration.ConfigurationName + ".xml"));
        }
    }
}
