using BrinoNo.Repository.Data.Factory.Interfaces;

using System.IO;
using System.Xml.Serialization;

namespace BrinoNo.Repository.Data.Factory.Implemantations
{
    /// <summary>
    /// Reads a whole item from the XML file at the given path. A missing or unreadable file throws.
    /// </summary>
    public class XmlFullReaderFactory<T> : IFactory<T, string>
    {
        public T Construct(string fullPath)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = File.OpenRead(fullPath))
            {
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
