using BrinoNo.Repository.Common;
using BrinoNo.Repository.Configuration;
using BrinoNo.Repository.Data.Factory.Implemantations;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrinoNo.Repository.Repositories.Implementations
{
    /// <summary>
    /// The configurations of a tool, one XML file each in the folder GetPath names, with the name
    /// of the one chosen last.
    /// </summary>
    public abstract class GenericRepository<T> where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        protected List<DeserializedObjectFromFile<T>> _configurations = new List<DeserializedObjectFromFile<T>>();

        protected GenericRepository(bool init)
        {
            if (init)
            {
                Init();
            }
        }

        public List<DeserializedObjectFromFile<T>> Configurations => _configurations;

        public DefaultConfigurationNameProvider DefaultConfigInfo { get; protected set; }

        public abstract string GetPath();

        public virtual T GetNewDefaultConfig()
        {
            return new T();
        }

        public void Init()
        {
            ReLoad();
        }

        /// <summary>
        /// Reads the folder again: every file that holds a configuration, and the name of the
        /// chosen one.
        /// </summary>
        public void ReLoad()
        {
            var path = GetPath();
            _configurations = new XmlDirectoryRepository<T>(path, new XmlFullReaderFactory<T>()).GetAll()
                .Where(x => x.Item != null && !string.Equals(x.FileInformation?.Name, CurrentRepository.FileName, StringComparison.OrdinalIgnoreCase))
                .ToList();
            _configurations.ForEach(x => OnDeserializedFillNeededData(x.Item));
            DefaultConfigInfo = new DefaultConfigurationNameProvider(path);
        }

        /// <summary>
        /// Fills what a configuration read from its file does not hold.
        /// </summary>
        protected virtual void OnDeserializedFillNeededData(T configuration)
        {
        }

        /// <summary>
        /// The configuration chosen last, else the first one; null when there is none.
        /// </summary>
        public T GetDefaultConfiggg()
        {
            return GetConfiguration(DefaultConfigInfo?.ConfigurationName) ?? _configurations.FirstOrDefault()?.Item;
        }

        public T GetConfiguration(string configurationName)
        {
            return _configurations.FirstOrDefault(x => x.Item.ConfigurationName == configurationName)?.Item;
        }

        /// <summary>
        /// Adds a configuration that is not yet held under its name; false when one is.
        /// </summary>
        public virtual bool InsertToConfigurationsPartOrSheathing(T newConfig)
        {
            if (newConfig == null || _configurations.Any(x => x.Item.ConfigurationName == newConfig.ConfigurationName))
            {
                return false;
            }
            _configurations.Add(new DeserializedObjectFromFile<T>(newConfig, Path.Combine(GetPath(), newConfig.ConfigurationName + ".xml")));
            return true;
        }

        /// <summary>
        /// Saves the configuration as its own file.
        /// </summary>
        public virtual bool SaveConfigurationWithInstanceLogic(T config, bool plsOnlyInstances = false)
        {
            return config.Persist("");
        }
    }
}
