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

        /// <summary>
        /// Keeps a configuration of which a folder holds one, as the file of its type's name.
        /// </summary>
        public void Save(T item)
        {
            Save(typeof(T).Name, item);
        }

        public void Delete(string name)
        {
            var fullPath = Path.Combine(DirectoryPath, name + ".xml");
            if (File.Exists(fullPath))
                File.Delete(fullPath);
        }
    }
}
