using BrinoNo.Repository.Common;
using BrinoNo.Repository.Data.Factory.Interfaces;
using BrinoNo.Repository.Repositories.Interfaces;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrinoNo.Repository.Repositories.Implementations
{
    /// <summary>
    /// A folder of XML files, one item per file named after the item.
    /// </summary>
    public class XmlDirectoryRepository<T> : IDirectoryRepository<T>
    {
        private readonly IFactory<T, string> _reader;

        public string DirectoryPath { get; }

        public XmlDirectoryRepository(string directoryPath, IFactory<T, string> reader)
        {
            DirectoryPath = directoryPath;
            _reader = reader;
        }

        public string Save(string name, T item)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("A name is needed to save an item.", nameof(name));
            }
            // Path separators are invalid file-name characters, so the file always lands directly
            // in DirectoryPath.
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException("'" + name + "' is not a valid file name.", nameof(name));
            }
            // The extension is appended, and an existing file of that name is overwritten.
            var fullPath = Path.Combine(DirectoryPath, name + ".xml");
            new XmlRepositoryFullReader<T>(fullPath, _reader).Save(item);
            return fullPath;
        }

        public List<DeserializedObjectFromFile<T>> GetAll()
        {
            var result = new List<DeserializedObjectFromFile<T>>();
            // A missing folder means no items, not an error.
            if (!Directory.Exists(DirectoryPath))
            {
                return result;
            }
            // Sorted ordinally, ignoring case, so the listing order is stable.
            foreach (var file in Directory.GetFiles(DirectoryPath, "*.xml").OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    // A file that fails to read is left out, and the rest still load.
                    result.Add(new DeserializedObjectFromFile<T>(_reader.Construct(file), file));
                }
                catch
                {
                }
            }
            return result;
        }
    }
}
