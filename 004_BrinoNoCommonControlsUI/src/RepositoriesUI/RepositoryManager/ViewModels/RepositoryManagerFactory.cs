/*
 * Builds a RepositoryManager and its XML-backed collaborators for one configurations folder. Both
 * methods resolve the same folder: the configurations path from ConfigurePathsUtils, with
 * folderName appended when it is not blank. ConstructRepositoryManager wires the directory
 * repository, file repository factory, loader, current-configuration provider and
 * empty-configuration checker into the view model and calls Initialize. The caller must still
 * await Init to load the list. GetCurrentConfig reads only the current configuration, without
 * creating a view model.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.CommonControls.Services;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using BrinoNo.Repository.Common;
using BrinoNo.Repository.Configuration;
using BrinoNo.Repository.Configuration.Interfaces;
using BrinoNo.Repository.Data.Factory.Implemantations;
using BrinoNo.Repository.Data.Factory.Interfaces;
using BrinoNo.Repository.Repositories.Implementations;
using BrinoNo.Repository.Repositories.Interfaces;
using Prism.Events;
using System.Collections.Generic;
using System.IO;

namespace BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    public class RepositoryManagerFactory<T> where T : class, IXmlConfiguration
    {
        public RepositoryManager<T> ConstructRepositoryManager(IEventAggregator eventAggregator,
            string configurationFolderPath, string folderName, IFactory<T> defaultRepProvider, bool useEventForSaving)
        {

            var path = ConfigurePathsUtils.GetConfigurationsFolderPath(configurationFolderPath);
            // A blank folderName keeps the base path; otherwise the configurations live in a
            // subfolder of it.
            if (!string.IsNullOrWhiteSpace(folderName))
            {
                path = Path.Combine(path, folderName);
            }

            IDirectoryRepository<T> directoryRepository = new XmlDirectoryRepository<T>(path, new XmlFullReaderFactory<T>());
            IFactory<IRepository<T>, string> repositoryFullReaderFactory =new  XmlRepositoryFullReaderFactory<T>();
            // The loader and the manager share one file repository factory, so files are read and
            // written through the same kind of repository.
            IProviderAsync<List<DeserializedObjectFromFile<T>>> availableConfigsProvider = new AvailableConfigsProvider<T>(path, repositoryFullReaderFactory, true);
            // The current-configuration record is read with its own reader typed for
            // CurrentRepository, separate from the configuration files.
            CurrentRepositoryProvider<T> currentrepProvider = new CurrentRepositoryProvider<T>(directoryRepository, new XmlRepositoryFullReaderFactory<CurrentRepository>());

            var availableCngsChecker = new GenericEmptyConfigsChecker<T>();
            var vm = new RepositoryManager<T>(path, currentrepProvider, availableConfigsProvider,
                availableCngsChecker, defaultRepProvider, directoryRepository,
                repositoryFullReaderFactory, eventAggregator, useEventForSaving);
            // Only Initialize is called here; Init is asynchronous and left to the caller.
            vm.Initialize();
            return vm;
        }


        public T GetCurrentConfig(string configurationFolderPath, string folderName, IFactory<T> defaultRepProvider)
        {
            var path = ConfigurePathsUtils.GetConfigurationsFolderPath(configurationFolderPath);
            if (!string.IsNullOrWhiteSpace(folderName))
            {
                path = Path.Combine(path, folderName);
            }
            IDirectoryRepository<T> directoryRepository = new XmlDirectoryRepository<T>(path, new XmlFullReaderFactory<T>());
            CurrentRepositoryProvider<T> currentrepProvider = new CurrentRepositoryProvider<T>(directoryRepository, new XmlRepositoryFullReaderFactory<CurrentRepository>());
            // Unlike the manager's Init, this call passes the default factory to
            // GetCurrentRepository.
            return currentrepProvider.GetCurrentRepository(defaultRepProvider);
        }
    }
}
