/*
 * Stores part or sheathing configurations as XML files through the generic repository, picking the
 * folder from the type argument. After each configuration is read, the deserialization hook wraps
 * it as a single file entry and runs the same fill step used for a batch. That step gives each
 * configuration the division profile types of the current document, with a "-- None --" entry
 * added after them.
 */
using Autodesk.Revit.DB;
using BrinoNo.Repository.Common;
using BrinoNo.Repository.Configuration;
using BrinoNo.Repository.Repositories.Implementations;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using BrinoNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Parts.PartConfiguration.VM.Repository
{
    /// <summary>
    /// The part or the sheathing configurations, one XML file each in their folder, with the
    /// division profiles of the current document filled in.
    /// </summary>
    public class PartOrSheathingConfigurationVmRepository<T> : GenericRepository<T> where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        public PartOrSheathingConfigurationVmRepository() : base(true)
        {
        }

        public override string GetPath()
        {
            // Only SheathingConfigurationVM reads from the sheathing folder; every other T,
            // PartConfigurationVM included, uses the parts folder.
            return typeof(T) == typeof(SheathingConfigurationVM) ? GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath() : GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
        }

        protected override void OnDeserializedFillNeededData(T configuration)
        {
            // The fill step reads only each entry's Item, so the path is left empty.
            FilllConfigurationsDataAfterReadFromDisk(new List<DeserializedObjectFromFile<T>> { new DeserializedObjectFromFile<T>(configuration, string.Empty) });
        }

        /// <summary>
        /// Gives each configuration the division profiles of the current document, and a
        /// "-- None --" choice.
        /// </summary>
        public static void FilllConfigurationsDataAfterReadFromDisk(List<DeserializedObjectFromFile<T>> files)
        {
            // Without a current document the list is empty, and each configuration is offered only
            // the "-- None --" choice.
            var layeredTypes = GLOBAL_SETTINGS.DocumentStatic == null ? new List<FamilySymbol>() : PartSplitCalculationUtils.GetAvailableDivisionProfiles(GLOBAL_SETTINGS.DocumentStatic);
            var divisionProfileTypes = layeredTypes.Select(x => new SerializedType(x)).ToList();
            // The entry is added after the document's profiles, so it is always last, after the
            // name-sorted types.
            divisionProfileTypes.Add(new SerializedType() { TypeName = "-- None --", TypeUID = "-1" });
            // OfType passes over null items and items that are not
            // PartOrSheathingConfigurationVMBase.
            foreach (var configuration in files.Select(x => x.Item).OfType<PartOrSheathingConfigurationVMBase>())
            {
                FillNeededData(divisionProfileTypes, layeredTypes, configuration);
            }
        }

        public static void FillNeededData(List<SerializedType> divisionProfileTypes, List<FamilySymbol> layeredTypes, PartOrSheathingConfigurationVMBase configuration)
        {
            // Every configuration filled in one call gets this same list instance.
            configuration.AvailableDivisionProfiles = divisionProfileTypes;
        }
    }
}
