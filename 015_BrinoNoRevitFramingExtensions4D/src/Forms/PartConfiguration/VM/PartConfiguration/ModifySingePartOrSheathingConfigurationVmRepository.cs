/*
 * Keeps a single part or sheathing configuration, taken from a PartOrSheathingConfiguration, as an
 * in-memory repository with no reading of configuration files. The constructor uses T to choose
 * the sheathing or the paneling configuration and the matching config folder, which GetPath
 * returns. It then names the default-name provider after that configuration, stores the
 * configuration as the only entry and fills its derived data. Saving uses an "Instance" GUID
 * suffix. A first save only tags the GUID, and a later save with the tagged GUID copies the edits
 * onto the original entry and persists it.
 */
using BrinoNo.Repository;
using BrinoNo.Repository.Common;
using BrinoNo.Repository.Configuration;
using BrinoNo.Repository.Repositories.Implementations;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using BrinoNo.Revit.FramingExtensions4D.Classes.Parts.PartConfiguration.VM.Repository;
using BrinoNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration
{
    using Classes.Utils;

    /// <summary>
    /// Only SheathingConfigurationVM and PartConfigurationVM are recognised by the constructor and
    /// by OnDeserializedFillNeededData.
    /// </summary>
    public class ModifySingePartOrSheathingConfigurationVmRepository<T> : GenericRepository<T> where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        /// <summary>
        /// Split-sheathing or split-parts config folder, chosen once from T in the constructor.
        /// </summary>
        private readonly string _pathToConfigs;

        public ModifySingePartOrSheathingConfigurationVmRepository(PartOrSheathingConfiguration psc) : base(false)
        {

            T m_toMod = null;
            if (typeof(T) == typeof(SheathingConfigurationVM))
            {
                m_toMod = psc.SheathingConfiguration as T;
                _pathToConfigs = GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath();
            }

            if (typeof(T) == typeof(PartConfigurationVM))
            {
                m_toMod = psc.PanelingConfiguration as T;
                _pathToConfigs = GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
            }

            // Built after _pathToConfigs is set, because the provider takes that path; its name
            // starts as the edited configuration's name.
            DefaultConfigInfo = new DefaultConfigurationNameProvider(_pathToConfigs)
            {
                ConfigurationName = m_toMod.ConfigurationName
            };


            // The repository starts with exactly one entry: the edited configuration, paired with
            // an empty file path.
            _configurations = new List<DeserializedObjectFromFile<T>>
            {

                new DeserializedObjectFromFile<T>(m_toMod, string.Empty)
            };
            OnDeserializedFillNeededData(m_toMod);
        }


        /// <summary>
        /// Copies the current entries into a new list, appends the new one and swaps the field.
        /// Code holding the old list keeps its old contents. For example, one entry becomes two,
        /// with no duplicate check, and the result is always true.
        /// </summary>
        public override bool InsertToConfigurationsPartOrSheathing(T newConfig)
        {
            var tmp = new List<DeserializedObjectFromFile<T>>(_configurations);
            tmp.Add(new DeserializedObjectFromFile<T>(newConfig, ""));
            _configurations = tmp;
            return true;
        }

        /// <summary>
        /// Example: GUID "abc" with plsOnlyInstances false becomes "abcInstance" and returns true
        /// without persisting. A later save of "abcInstance" looks up "abc", replaces that entry
        /// and persists it. The method returns false when no entry matches, or when
        /// plsOnlyInstances is true and the GUID has no suffix.
        /// </summary>
        public override bool SaveConfigurationWithInstanceLogic(T config, bool plsOnlyInstances = false)
        {
            var rslt = false;
            if (config.GUID.EndsWith("Instance"))
            {
                // Replace removes every occurrence of "Instance", not only the trailing one.
                var guidOriginal = config.GUID.Replace("Instance", "");
                var ogFile =
                    Configurations.FirstOrDefault(x => x.Item.GUID == guidOriginal);


                if (ogFile != null)
                {
                    // The stored item is a copy that carries the original entry's name and GUID,
                    // so the entry keeps its identity while taking the edited values.
                    T configCopy = config.Copy();
                    configCopy.ConfigurationName = ogFile.Item.ConfigurationName;
                    configCopy.GUID = ogFile.Item.GUID;
                    ogFile.Item = configCopy;
                    ogFile.Item.Persist("");
                    return true;
                }
            }

            else
            {
                if (!plsOnlyInstances)
                {
                    // Mutates the caller's object, so that object is recognised as an instance on
                    // its next save.
                    config.GUID = config.GUID + "Instance";
                    DefaultConfigInfo.ConfigurationName = config.ConfigurationName;
                    return true;
                }
            }

            return false;
        }




        /// <summary>
        /// Static, so the constructor can call it on the item before the repository is in use.
        /// </summary>
        public static void OnDeserializedFillNeededData(T item)
        {
            try
            {
                if (item is PartConfigurationVM partConf)
                {
                    // Part configurations go through the same fill routine as
                    // PartOrSheathingConfigurationVmRepository, wrapped as a one-entry list.
                    List<DeserializedObjectFromFile<T>> file =
                    new List<DeserializedObjectFromFile<T>> {
                        new DeserializedObjectFromFile<T>(item, string.Empty)
                     };
                    PartOrSheathingConfigurationVmRepository<T>.FilllConfigurationsDataAfterReadFromDisk(file);
                }

                if (item is SheathingConfigurationVM shtConf)
                {
                    // Division profiles are read from GLOBAL_SETTINGS.DocumentStatic.
                    var layeredTypes = PartSplitCalculationUtils.GetAvailableDivisionProfiles(GLOBAL_SETTINGS.DocumentStatic);


                    var divisionProfileTypes = layeredTypes.Select(x => new SerializedType(x)).ToList();
                    // Appended after the converted profiles, so the "-- None --" choice is last;
                    // layeredTypes does not get this entry.
                    divisionProfileTypes.Add(new SerializedType() { TypeName = "-- None --", TypeUID = "-1" });
                    PartOrSheathingConfigurationVmRepository<T>.FillNeededData(divisionProfileTypes, layeredTypes, shtConf);
                }
            }
            catch (Exception ex)
            {

            }
        }



        /// <summary>
        /// Returns the folder chosen from T, not a file of any entry.
        /// </summary>
        public override string GetPath()
        {
            return _pathToConfigs;
        }
    }
}
