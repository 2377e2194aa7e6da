using BrinoNo.Repository.Data.Factory.Interfaces;
using BrinoNo.Repository.Repositories.Interfaces;

using System.IO;
using System.Xml.Serialization;

namespace BrinoNo.Repository.Repositories.Implementations
{
    /// <summary>
    /// One item kept as one XML file.
    /// </summary>
    public class XmlRepositoryFullReader<T> : IFullReaderRepository<T>
    {
        private readonly IFactory<T, string> _reader;

        public string FullPath { get; }

        public XmlRepositoryFullReader(string fullPath, IFactory<T, string> reader)
        {
            FullPath = fullPath;
            _reader = reader;
        }

        /// <summary>
        /// Overwrites the file, creating its folder when needed.
        /// </summary>
        public void Save(T item)
        {
            var folder = Path.GetDirectoryName(FullPath);
            // A bare file name has no folder part, and Directory.CreateDirectory rejects an empty
            // path.
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // Written with XmlSerializer but read through the factory, so both must agree on the
            // format.
            var serializer = new XmlSerializer(typeof(T));
            // File.Create truncates an existing file.
            using (var stream = File.Create(FullPath))
            {
                serializer.Serialize(stream, item);
            }
        }

        public T Read()
        {
            return _reader.Construct(FullPath);
        }

        public void Delete()
        {
            // Deleting a missing file does nothing.
            if (File.Exists(FullPath))
            {
                File.Delete(FullPath);
            }
        }
    }
}
