using BrinoNo.Repository.Data.Factory.Implemantations;
using BrinoNo.Repository.Repositories.Implementations;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories
{
    /// <summary>
    /// The configurations of one folder, one XML file each, named by the caller.
    /// </summary>
    public class ConfigurationFileRepository<T> : XmlDirectoryRepository<T>
    {
        public ConfigurationFileRepository(string directoryPath) : base(directoryPath, new XmlFullReaderFactory<T>())
        {
        }

        public List<T> Get()
        {
            return GetAll().Select(x => x.Item).ToList();
        }

        public void Delete(string name)
        {
            var fullPath = Path.Combine(DirectoryPath, name + ".xml");
            if (File.Exists(fullPath))
                File.Delete(fullPath);
        }
    }
}
