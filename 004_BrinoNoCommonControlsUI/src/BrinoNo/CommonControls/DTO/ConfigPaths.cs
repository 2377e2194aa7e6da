using System.Collections.Generic;
using System.Linq;
using BrinoNo.Repository.Data.Factory.Implemantations;
using BrinoNo.Repository.Repositories.Implementations;

namespace BrinoNo.CommonControls.DTO
{
    /// <summary>
    /// The folders offered for a kind of configuration files, one of them chosen, kept in one XML
    /// file.
    /// </summary>
    public class ConfigPaths
    {
        public List<ConfigPath> Configs { get; set; } = new List<ConfigPath>();

        /// <summary>
        /// The chosen folder; null when none is chosen or its text is empty.
        /// </summary>
        public string GetSelectedPath()
        {
            string path = Configs.FirstOrDefault(x => x.IsSelected)?.PathText;
            return string.IsNullOrWhiteSpace(path) ? null : path;
        }

        public static ConfigPathsRepository ConstructRepository(string fullPath)
        {
            return new ConfigPathsRepository(fullPath);
        }
    }

    public class ConfigPathsRepository : XmlRepositoryFullReader<ConfigPaths>
    {
        public ConfigPathsRepository(string fullPath) : base(fullPath, new XmlFullReaderFactory<ConfigPaths>())
        {
        }

        public ConfigPaths Load()
        {
            return Read();
        }
    }
}
