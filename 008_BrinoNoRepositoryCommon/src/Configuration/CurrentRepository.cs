using BrinoNo.Repository.Configuration.Interfaces;

using System;

namespace BrinoNo.Repository.Configuration
{
    /// <summary>
    /// Record of the configuration set last chosen in a folder, kept in that folder as FileName.
    /// </summary>
    [Serializable]
    public class CurrentRepository : IXmlConfiguration
    {
        public const string FileName = "CurrentRepository.xml";

        public string GUID { get; set; }

        public string ConfigurationName { get; set; }

        public bool IsPedefinedConfig { get; set; }
    }
}
