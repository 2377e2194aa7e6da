/*
 * Reads and writes one category's sort-mark configurations as XML files through
 * XmlDirectoryRepository, and keeps the per-parameter default choices in a tab-separated text file
 * beside them. The constructor works out the folder and calls Reload, which builds Configurations
 * from the files that pass the type and parameter filters. Save, SaveAs and Delete write to disk
 * and then reload, so items obtained before one of them may be stale. Save and SaveAs return a
 * fresh item looked up by guid, not the one passed in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using BrinoNo.Repository.Common;
using BrinoNo.Repository.Data.Factory.Implemantations;
using BrinoNo.Repository.Repositories.Implementations;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// The saved sort-mark configurations of one category: XML files in the category's folder
    /// (BuiltInCategory name) under the configurations folder, kinds other than Marking in a sub
    /// folder of their kind. When a parameter is given, only its configurations are listed, unless
    /// the parameter comes from the configurations (fromConfigParam) or all are asked for; when the
    /// parameter has none, an unsaved default with guid "-1" stands in. The default configuration
    /// of a parameter is the one last used with it.
    /// </summary>
    public class SMConfigRepository
    {
        /// <summary>
        /// Save, Rename and Delete leave an item with this guid alone; SaveAs accepts it because
        /// the copy gets a new guid.
        /// </summary>
        public const string DefaultConfigurationGuid = "-1";
        private const string DefaultsFileName = "DefaultConfigurations.txt";

        private readonly string _path;
        private readonly Category _category;
        private readonly string _parameterName;
        private readonly bool _fromConfigParam;
        private readonly bool _allParameters;
        private readonly SmConfigType _configType;
        /// <summary>
        /// Null when no path or category was given; Reload then finds no files, and Save and SaveAs
        /// do nothing.
        /// </summary>
        private XmlDirectoryRepository<SMConfig> _directory;

        public SMConfigRepository()
        {
        }

        public SMConfigRepository(string path, Category category, string parameterName = null, bool fromConfigParam = false, bool allParameters = false, SmConfigType configType = SmConfigType.Marking)
        {
            _path = path;
            _category = category;
            _parameterName = parameterName;
            _fromConfigParam = fromConfigParam;
            _allParameters = allParameters;
            _configType = configType;
            // Example: path Cfg and the Walls category give Cfg\OST_Walls, and a kind other than
            // Marking adds a folder named after that kind. An id that is not a BuiltInCategory
            // member gives its number as the folder name.
            string folder = path == null || category == null ? null : Path.Combine(path, ((BuiltInCategory)category.Id.IntegerValue).ToString());
            if (folder != null && configType != SmConfigType.Marking)
                folder = Path.Combine(folder, configType.ToString());
            DirectoryPath = folder;
            if (folder != null)
                _directory = new XmlDirectoryRepository<SMConfig>(folder, new XmlFullReaderFactory<SMConfig>());
            Reload();
        }

        public string DirectoryPath { get; }

        public List<DeserializedObjectFromFile<SMConfig>> Configurations { get; private set; } = new List<DeserializedObjectFromFile<SMConfig>>();

        /// <summary>
        /// The configurations of the same category and kind for another parameter.
        /// </summary>
        public SMConfigRepository ForParameter(string parameterName)
        {
            // fromConfigParam is dropped, so the new repository filters by the given parameter and
            // can fall back to the unsaved default.
            return new SMConfigRepository(_path, _category, parameterName, false, _allParameters, _configType);
        }

        public void Reload()
        {
            var result = new List<DeserializedObjectFromFile<SMConfig>>();
            if (_directory != null)
            {
                foreach (DeserializedObjectFromFile<SMConfig> item in _directory.GetAll())
                {
                    if (item.Item == null || item.Item.Type != _configType)
                        continue;
                    if (_fromConfigParam && string.IsNullOrWhiteSpace(item.Item.ConfigurationParameter?.InternalName))
                        continue;
                    // Otherwise, when a parameter name is set and not all parameters are wanted, a
                    // file is kept only if its configuration parameter matches, ignoring case:
                    // "MARK" matches "Mark".
                    if (!_fromConfigParam && !_allParameters && !string.IsNullOrWhiteSpace(_parameterName) && !IsForParameter(item.Item, _parameterName))
                        continue;
                    item.FileRep = new XmlRepositoryFullReader<SMConfig>(item.FileInformation?.FullName ?? "", new XmlFullReaderFactory<SMConfig>());
                    result.Add(item);
                }
            }
            if (result.Count == 0 && !_fromConfigParam && !_allParameters && _category != null && !string.IsNullOrWhiteSpace(_parameterName))
            {
                var config = new SMConfig(_category, _parameterName)
                {
                    ConfigurationGUID = DefaultConfigurationGuid,
                    ConfigurationName = Localization.GetString("globalCaptionDefault", "Default"),
                    Type = _configType
                };
                result.Add(new DeserializedObjectFromFile<SMConfig>(config, null));
            }
            Configurations = result;
        }

        public DeserializedObjectFromFile<SMConfig> GetDefaultConfig()
        {
            // Looks up the guid remembered for this parameter. When there is none, or that
            // configuration is gone, it returns the first listed configuration, and null when the
            // list is empty.
            string guid = ReadDefaults().TryGetValue(DefaultKey(), out string value) ? value : null;
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationGUID == guid) ?? Configurations.FirstOrDefault();
        }

        public void SetDefaultConfig(DeserializedObjectFromFile<SMConfig> item)
        {
            if (item?.Item == null || DirectoryPath == null)
                return;
            // Reads the file, changes one key and writes all keys back, so defaults remembered for
            // other parameters survive.
            Dictionary<string, string> defaults = ReadDefaults();
            defaults[DefaultKey()] = item.Item.ConfigurationGUID;
            Directory.CreateDirectory(DirectoryPath);
            // One line per key, with key and guid separated by a tab; ReadDefaults keeps only
            // lines that split into exactly two cells.
            File.WriteAllLines(Path.Combine(DirectoryPath, DefaultsFileName), defaults.Select(x => x.Key + "\t" + x.Value));
        }

        /// <summary>
        /// Writes the configuration over its file, or into a new file named after it when it has
        /// none yet; the unsaved default cannot be saved over.
        /// </summary>
        public DeserializedObjectFromFile<SMConfig> Save(DeserializedObjectFromFile<SMConfig> item)
        {
            if (item?.Item == null || _directory == null || item.Item.ConfigurationGUID == DefaultConfigurationGuid)
                return item;
            Directory.CreateDirectory(DirectoryPath);
            string path = item.FileInformation?.FullName;
            if (string.IsNullOrEmpty(path))
                path = _directory.Save(FreeFileName(item.Item.ConfigurationName), item.Item);
            else
                new XmlRepositoryFullReader<SMConfig>(path, new XmlFullReaderFactory<SMConfig>()).Save(item.Item);
            // Reloads, so the returned item is a new object, not the one passed in.
            return Find(path, item.Item.ConfigurationGUID);
        }

        /// <summary>
        /// Saves a copy of the configuration under a new name and guid in a new file.
        /// </summary>
        public DeserializedObjectFromFile<SMConfig> SaveAs(DeserializedObjectFromFile<SMConfig> item, string name)
        {
            if (item?.Item == null || _directory == null || string.IsNullOrWhiteSpace(name))
                return null;
            Directory.CreateDirectory(DirectoryPath);
            // An XML round trip makes a copy independent of the original, so the source item stays
            // unchanged; only what XmlSerializer writes is carried over.
            SMConfig copy = Copy(item.Item);
            copy.ConfigurationGUID = Guid.NewGuid().ToString();
            copy.ConfigurationName = name.Trim();
            copy.Type = _configType;
            string path = _directory.Save(FreeFileName(copy.ConfigurationName), copy);
            return Find(path, copy.ConfigurationGUID);
        }

        public DeserializedObjectFromFile<SMConfig> Rename(DeserializedObjectFromFile<SMConfig> item, string name)
        {
            if (item?.Item == null || string.IsNullOrWhiteSpace(name) || item.Item.ConfigurationGUID == DefaultConfigurationGuid)
                return item;
            // The name is changed on the passed item before saving, so callers holding it see the
            // new name even though Save returns a new item.
            item.Item.ConfigurationName = name.Trim();
            return Save(item);
        }

        public void Delete(DeserializedObjectFromFile<SMConfig> item)
        {
            if (item?.Item == null || item.Item.ConfigurationGUID == DefaultConfigurationGuid)
                return;
            InputOutputUtilities.DeleteFile(item.FileInformation?.FullName);
            // If the last matching file is gone, reloading brings back the unsaved default.
            Reload();
        }

        public SMConfig DeserializeSingleSmConfigurationFromPath(string path)
        {
            if (!InputOutputUtilities.FileExists(path))
                return null;
            return new XmlFullReaderFactory<SMConfig>().Construct(path);
        }

        private DeserializedObjectFromFile<SMConfig> Find(string path, string guid)
        {
            Reload();
            // When the saved file no longer passes Reload's filters, it is read straight from its
            // path so the caller still gets it.
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationGUID == guid)
                ?? new DeserializedObjectFromFile<SMConfig>(DeserializeSingleSmConfigurationFromPath(path), path);
        }

        private static SMConfig Copy(SMConfig config)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(SMConfig));
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, config);
                stream.Position = 0;
                return (SMConfig)serializer.Deserialize(stream);
            }
        }

        private string FreeFileName(string name)
        {
            // Blank names become "Configuration", and each character not allowed in file names
            // becomes '_': "A/B" gives "A_B". If A_B.xml exists, the next tries are "A_B (2)",
            // "A_B (3)" and so on. The returned name has no extension.
            string baseName = string.Concat((string.IsNullOrWhiteSpace(name) ? "Configuration" : name.Trim()).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
            string fileName = baseName;
            for (int i = 2; File.Exists(Path.Combine(DirectoryPath, fileName + ".xml")); i++)
                fileName = baseName + " (" + i + ")";
            return fileName;
        }

        private static bool IsForParameter(SMConfig config, string parameterName)
        {
            string configured = config.ConfigurationParameter?.InternalName;
            return !string.IsNullOrWhiteSpace(configured) && string.Equals(configured, parameterName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The key under which the default is remembered: "*" in configuration-parameter mode,
        /// otherwise the parameter name, or an empty key when there is none.
        /// </summary>
        private string DefaultKey() => _fromConfigParam ? "*" : _parameterName ?? string.Empty;

        private Dictionary<string, string> ReadDefaults()
        {
            var result = new Dictionary<string, string>();
            string path = DirectoryPath == null ? null : Path.Combine(DirectoryPath, DefaultsFileName);
            if (!InputOutputUtilities.FileExists(path))
                return result;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] cells = line.Split('\t');
                if (cells.Length == 2)
                    result[cells[0]] = cells[1];
            }
            return result;
        }
    }
}
