/*
 * View model for CLT batch numbering that tracks which two saved numbering configurations are
 * selected, one for elements and one for types, by their GUIDs. Init loads the pair from
 * BatchNumberingNumberElementsAndTypes.xml in the configurations folder, inside a sub-product
 * subfolder when ConfigAppDomain names one. CreateDefaultConfigs can instead take the pair from
 * repository entries named "CLT Elements" and "CLT Types". SaveCLTConfigsOnClose writes the
 * current pair back to the same file, and the two static getters read that file directly, without
 * an instance.
 */
using BrinoNo.CommonControls.UI;
using BrinoNo.CommonControls.UI.ItemsMapping;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using BrinoNo.ElementExtentions;
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.ComponentModel;
using System.Linq;
using BrinoNo.CommonControls.Services;
using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.Repository.Configuration.Interfaces;
using BrinoNo.Repository.Configuration;
using BrinoNo.Repository.Common;
using System.IO;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.BatchNumbering.Persistance
{
    /// <summary>
    /// The base constructor receives every argument unchanged; this class only adds the CLT GUID
    /// pair and its file handling.
    /// </summary>
    public class BatchNumberingDataContextForCLT
        : MapToItemMainViewModel<ElementsBatchNumeringConfiguration, Category, IConfiguration>,
        INotifyPropertyChanged
    {
        //---- Fields ---- //
        public bool NumberTypesOrElementsEnabled { get; set; } = false;
        private string configPath;
        /// <summary>
        /// Backing fields for NumberTypesGUID and NumberElementsGUID; they stay null until Init or
        /// CreateDefaultConfigs sets them.
        /// </summary>
        private string _numberTypesGUID, _numberElementsGUID;

        public BatchNumberingDataContextForCLT(IEventAggregator eventAggregator, DocumentContainer docH,
            RepositoryManager<ElementsBatchNumeringConfiguration> repositoryVm, Action onLoadedAction,
            Func<ElementsBatchNumeringConfiguration, MapToItemsViewModel<Category, IConfiguration>> convertConfigToVM,
            Func<BrinoNo.CommonControls.UI.ItemsMapping.MapToItemsViewModel<Autodesk.Revit.DB.Category, BrinoNo.Repository.Configuration.Interfaces.IConfiguration>, BrinoNo.Revit.SortMark.BuisnessLogic.BatchNumbering.Persistance.ElementsBatchNumeringConfiguration> collectCurrentConfigInfoFunc)
            : base(eventAggregator, docH, repositoryVm, onLoadedAction, convertConfigToVM, collectCurrentConfigInfoFunc)
        {
            // The initializer sets false, but the constructor overrides it, so every constructed
            // instance starts with true.
            NumberTypesOrElementsEnabled = true;
        }

        //---- Methods ---- //
        public bool Init()
        {
            // The path is built in three steps: configurations folder, optional sub-product
            // folder, file name. With a sub-product value of "Sub" the file is
            // <folder>\Sub\BatchNumberingNumberElementsAndTypes.xml; with an empty value it is
            // <folder>\BatchNumberingNumberElementsAndTypes.xml. SaveCLTConfigsOnClose and the
            // static getters repeat the same steps, so all of them use one file.
            var pathsProjConfiguration = ConfigurePathsUtils.GetConfigurationsFolderPath("");
            var subProductData = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2CLT", "");
            if (!string.IsNullOrEmpty(subProductData))
            {
                pathsProjConfiguration = Path.Combine(pathsProjConfiguration, subProductData);
            }
            pathsProjConfiguration = Path.Combine(pathsProjConfiguration, "BatchNumberingNumberElementsAndTypes.xml");

            configPath = pathsProjConfiguration;

            // The as cast gives null both when deserialization returns nothing and when it returns
            // another type; either case makes Init return false and leaves the GUIDs untouched.
            var cltNumberingGuis = BrinoNo.Utilities.SerializationUtils.Serializer.DeserializeXml(typeof(BatchNumberingNumberElementsAndTypes),
                pathsProjConfiguration, false, false)
                    as BatchNumberingNumberElementsAndTypes;

            if (cltNumberingGuis != null)
            {
                // These go through the properties, so bound views are notified. A null GUID in the
                // file keeps the current value, because the setters ignore null.
                NumberElementsGUID = cltNumberingGuis.NumberElementsGUID;
                NumberTypesGUID = cltNumberingGuis.NumberTypesGUID;
                return true;
            }
            else return false;
        }

        public void CreateDefaultConfigs()
        {
            // Each lookup needs an exact name match and takes the first entry when names repeat.
            DeserializedObjectFromFile<ElementsBatchNumeringConfiguration> cltElementsConfig =
                _repositoryVm.AvailableConfigurations.ToList().FirstOrDefault(x => x.Item.ConfigurationName == "CLT Elements");

            DeserializedObjectFromFile<ElementsBatchNumeringConfiguration> cltTypesConfig =
                _repositoryVm.AvailableConfigurations.ToList().FirstOrDefault(x => x.Item.ConfigurationName == "CLT Types");

            // Both entries must exist. If either is missing, neither GUID changes, so the pair is
            // never half-updated.
            if (cltElementsConfig != null && cltTypesConfig != null)
            {
                NumberElementsGUID = cltElementsConfig.Item.GUID;
                NumberTypesGUID = cltTypesConfig.Item.GUID;
            }
        }

        public void SaveCLTConfigsOnClose()
        {
            var pathsProjConfiguration = ConfigurePathsUtils.GetConfigurationsFolderPath("");
            var subProductData = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2CLT", "");

            if (!string.IsNullOrEmpty(subProductData))
            {
                pathsProjConfiguration = System.IO.Path.Combine(pathsProjConfiguration, subProductData);
            }
            pathsProjConfiguration = System.IO.Path.Combine(pathsProjConfiguration, "BatchNumberingNumberElementsAndTypes.xml");

            // The saved object keeps its class defaults for ConfigurationName and
            // IsPedefinedConfig and leaves GUID unset; only the two selected GUIDs come from this
            // instance.
            BatchNumberingNumberElementsAndTypes batchNumberingSavingCLT = new BatchNumberingNumberElementsAndTypes();
            batchNumberingSavingCLT.NumberElementsGUID = NumberElementsGUID;
            batchNumberingSavingCLT.NumberTypesGUID = NumberTypesGUID;

            // Writes to the path just built, which is the file that Init and the static getters
            // read.
            BrinoNo.Revit.Extentions.Utilities.Serializer.SerializeXml(batchNumberingSavingCLT, pathsProjConfiguration);
        }

        /// <summary>
        /// This is static so it can be called without a view model. It re-reads the file on every
        /// call and returns null when nothing usable is deserialized.
        /// </summary>
        public static string GetCltElementsGUID()
        {
            var pathsProjConfiguration = ConfigurePathsUtils.GetConfigurationsFolderPath("");
            var subProductData = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2CLT", "");
            if (!string.IsNullOrEmpty(subProductData))
            {
                pathsProjConfiguration = System.IO.Path.Combine(pathsProjConfiguration, subProductData);
            }
            pathsProjConfiguration = System.IO.Path.Combine(pathsProjConfiguration, "BatchNumberingNumberElementsAndTypes.xml");
            var cltNumberingGuis = BrinoNo.Utilities.SerializationUtils.Serializer.DeserializeXml(typeof(BatchNumberingNumberElementsAndTypes),
                pathsProjConfiguration, false, false)
                    as BatchNumberingNumberElementsAndTypes;

            if (cltNumberingGuis != null)
            {
                return cltNumberingGuis.NumberElementsGUID;
            }
            else return null;
        }

        /// <summary>
        /// Follows the same path and null rules as GetCltElementsGUID but returns the types GUID.
        /// </summary>
        public static string GetCltTypesGUID()
        {
            var pathsProjConfiguration = ConfigurePathsUtils.GetConfigurationsFolderPath("");
            var subProductData = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2CLT", "");
            if (!string.IsNullOrEmpty(subProductData))
            {
                pathsProjConfiguration = System.IO.Path.Combine(pathsProjConfiguration, subProductData);
            }
            pathsProjConfiguration = System.IO.Path.Combine(pathsProjConfiguration, "BatchNumberingNumberElementsAndTypes.xml");
            var cltNumberingGuis = BrinoNo.Utilities.SerializationUtils.Serializer.DeserializeXml(typeof(BatchNumberingNumberElementsAndTypes),
                pathsProjConfiguration, false, false)
                    as BatchNumberingNumberElementsAndTypes;

            if (cltNumberingGuis != null)
            {
                return cltNumberingGuis.NumberTypesGUID;
            }
            else return null;
        }

        //---- Properties ---- //
        public string NumberTypesGUID
        {
            get { return _numberTypesGUID; }
            set
            {
                // Assigning null keeps the previous value, yet PropertyChanged is still raised, so
                // listeners are notified even when nothing changed.
                _numberTypesGUID = value ?? _numberTypesGUID;
                OnPropertyChanged(nameof(NumberTypesGUID));
            }
        }
        public string NumberElementsGUID
        {
            get { return _numberElementsGUID; }
            set
            {
                _numberElementsGUID = value ?? _numberElementsGUID;
                OnPropertyChanged(nameof(NumberElementsGUID));
            }
        }
    }
}
