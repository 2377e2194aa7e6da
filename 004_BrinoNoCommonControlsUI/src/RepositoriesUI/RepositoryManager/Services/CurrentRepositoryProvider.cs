using BrinoNo.Repository.Configuration;
using BrinoNo.Repository.Configuration.Interfaces;
using BrinoNo.Repository.Data.Factory.Interfaces;
using BrinoNo.Repository.Repositories.Interfaces;

using System;
using System.IO;
using System.Linq;

namespace BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services
{
    /// <summary>
    /// Records which configuration set of a folder is the current one (its GUID and name, in
    /// CurrentRepository.xml of that folder) and reads it back.
    /// </summary>
    public class CurrentRepositoryProvider<T> where T : IConfiguration
    {
        private readonly IDirectoryRepository<T> _directoryRepository;
        private readonly IFactory<IRepository<CurrentRepository>, string> _currentRepFactory;

        public CurrentRepositoryProvider(IDirectoryRepository<T> directoryRepository,
            IFactory<IRepository<CurrentRepository>, string> currentRepFactory)
        {
            _directoryRepository = directoryRepository;
            _currentRepFactory = currentRepFactory;
        }

        private IRepository<CurrentRepository> CurrentRecord =>
            _currentRepFactory.Construct(Path.Combine(_directoryRepository.DirectoryPath, CurrentRepository.FileName));

        /// <summary>
        /// The recorded set, found by GUID and else by name. When none is recorded or it no longer
        /// exists, the default provider's set is returned, or the default of T without one.
        /// </summary>
        public T GetCurrentRepository(IFactory<T> defaultRepProvider = null)
        {
            CurrentRepository current = null;
            try
            {
                current = (CurrentRecord as IFullReaderRepository<CurrentRepository>)?.Read();
            }
            catch
            {
            }
            if (current != null)
            {
                var all = _directoryRepository.GetAll().Select(x => x.Item).Where(x => x != null).ToList();
                var found = all.FirstOrDefault(x => !string.IsNullOrEmpty(current.GUID)
                        && string.Equals(x.GUID, current.GUID, StringComparison.OrdinalIgnoreCase))
                    ?? all.FirstOrDefault(x => !string.IsNullOrEmpty(current.ConfigurationName)
                        && x.ConfigurationName == current.ConfigurationName);
                if (found != null)
                {
                    return found;
                }
            }
            return defaultRepProvider != null ? defaultRepProvider.Construct() : default(T);
        }

        public void Set(string guid, string configurationName)
        {
            CurrentRecord.Save(new CurrentRepository { GUID = guid, ConfigurationName = configurationName });
        }
    }
}
