using BrinoNo.Repository.Data.Factory.Implemantations;
using BrinoNo.Repository.Repositories.Implementations;

using System.IO;
using System.Xml.Serialization;

namespace BrinoNo.Repository.Configuration
{
    /// <summary>
    /// The name of the configuration chosen last in a folder, kept in that folder.
    /// </summary>
    public class DefaultConfigurationNameProvider : CurrentRepository
    {
        private string _folderPath;

        public DefaultConfigurationNameProvider()
        {
        }

        /// <summary>
        /// The name kept in the folder, none when nothing is kept there.
        /// </summary>
        public DefaultConfigurationNameProvider(string folderPath)
        {
            _folderPath = folderPath;
            try
            {
                ConfigurationName = new XmlFullReaderFactory<DefaultConfigurationNameProvider>().Construct(FullPath).ConfigurationName;
            }
            catch
            {
            }
        }

        private string FullPath => Path.Combine(_folderPath, FileName);

        public void Persist()
        {
            new XmlRepositoryFullReader<DefaultConfigurationNameProvider>(FullPath, new XmlFullReaderFactory<DefaultConfigurationNameProvider>()).Save(this);
        }
    }
}
