using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Repository.Common;
using BrinoNo.Repository.Configuration;
using BrinoNo.Repository.Data.Factory.Interfaces;
using BrinoNo.Repository.Repositories.Interfaces;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services
{
    /// <summary>
    /// Reads the configuration sets of one folder, one per XML file, each with the repository of
    /// its file. Files that cannot be read are left out, as is the record of the current set.
    /// </summary>
    public class AvailableConfigsProvider<T> : IProviderAsync<List<DeserializedObjectFromFile<T>>>
    {
        private readonly string _path;
        private readonly IFactory<IRepository<T>, string> _fileRepFactory;
        private readonly bool _createDirectory;

        public AvailableConfigsProvider(string path, IFactory<IRepository<T>, string> fileRepFactory, bool createDirectory)
        {
            _path = path;
            _fileRepFactory = fileRepFactory;
            _createDirectory = createDirectory;
        }

        public Task<List<DeserializedObjectFromFile<T>>> Provide()
        {
            return Task.FromResult(Read());
        }

        private List<DeserializedObjectFromFile<T>> Read()
        {
            var result = new List<DeserializedObjectFromFile<T>>();
            if (!Directory.Exists(_path))
            {
                if (_createDirectory)
                {
                    Directory.CreateDirectory(_path);
                }
                return result;
            }
            var files = Directory.GetFiles(_path, "*.xml")
                .Where(x => !string.Equals(Path.GetFileName(x), CurrentRepository.FileName, StringComparison.OrdinalIgnoreCase))
                .OrderBy(x => x, StringComparer.OrdinalIgnoreCase);
            foreach (var file in files)
            {
                try
                {
                    var fileRep = _fileRepFactory.Construct(file);
                    var item = ((IFullReaderRepository<T>)fileRep).Read();
                    if (item == null)
                    {
                        continue;
                    }
                    result.Add(new DeserializedObjectFromFile<T>(item, file) { FileRep = fileRep });
                }
                catch
                {
                }
            }
            return result;
        }
    }
}
