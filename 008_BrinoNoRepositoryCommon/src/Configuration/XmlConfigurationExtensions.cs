using BrinoNo.Repository.Configuration;

using System.IO;
using System.Xml.Serialization;

namespace BrinoNo.Repository
{
    public static class XmlConfigurationExtensions
    {
        /// <summary>
        /// A new configuration with the values the configuration would be saved with.
        /// </summary>
        public static T Copy<T>(this T config) where T : IXmlConfiguration
        {
            var serializer = new XmlSerializer(config.GetType());
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, config);
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
