/*
 * Describes a stored QR code or barcode setup and finds where the setups of a category live on
 * disk. GetFolder joins the active configuration location, the built-in category name and the
 * QrBarcode folder. GetAllConfigurations reads every setup in that folder through an XML reader
 * factory. ConstructRepositoryManager hands the same location and subfolder to a repository
 * manager, which uses the private DefaultFactory to build a category's first setup. That first
 * setup gets the default name, is marked predefined, writes the given parameter and carries the
 * category's numeric id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using BrinoNo.CommonControls.DTO;
using BrinoNo.CommonControls.Filtering.Implementations.Persistance;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using BrinoNo.Repository.Configuration;
using BrinoNo.Repository.Data.Factory.Implemantations;
using BrinoNo.Repository.Data.Factory.Interfaces;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using Prism.Events;

namespace BrinoNo.Revit.SortMark.Dto
{
    /// <summary>
    /// A stored QR code or barcode setup of one category: the image parameter written, the parts
    /// the encoded text is made of, the filter of the elements and the image sizes. The setups of
    /// a category lie in its folder of the active configuration location.
    /// </summary>
    public class QrBarcodeConfiguration : IXmlConfiguration
    {
        public const string FolderName = "QrBarcode";

        /// <summary>
        /// Every new instance gets its own Guid. QrBarcodeMainViewModel.Collect copies a loaded
        /// setup's value over it, so re-saving keeps the id.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public string ConfigurationName { get; set; }
        public bool IsPedefinedConfig { get; set; }
        public EntryGuidAndName MarkParameter { get; set; }
        public List<QrBarcodeSortMarkPart> SortMarkParts { get; set; } = new List<QrBarcodeSortMarkPart>();
        /// <summary>
        /// -1 stands for no category. DefaultFactory also falls back to -1 when the category name
        /// does not parse as a BuiltInCategory.
        /// </summary>
        public int CategoryId { get; set; } = -1;
        public List<FilteringRule> FilterRules { get; set; } = new List<FilteringRule>();
        public SmConfigType Type { get; set; } = SmConfigType.QrCode;
        /// <summary>
        /// Default sizes are a 200 by 200 square for QR codes and a 600 by 200 strip for barcodes.
        /// The dialog view model starts from the same numbers.
        /// </summary>
        public ImageDimensions QrDimensions { get; set; } = new ImageDimensions { W = 200, H = 200 };
        public ImageDimensions BarcodeDimensions { get; set; } = new ImageDimensions { W = 600, H = 200 };

        public static string GetFolder(DisplayUnit displayUnit, string builtInCategoryName) =>
            Path.Combine(Core.Core.GetActiveConfigurationsLocation(displayUnit), builtInCategoryName, FolderName);

        public static async Task<List<QrBarcodeConfiguration>> GetAllConfigurations(DisplayUnit displayUnit, string builtInCategoryName)
        {
            var provider = new AvailableConfigsProvider<QrBarcodeConfiguration>(GetFolder(displayUnit, builtInCategoryName),
                new XmlRepositoryFullReaderFactory<QrBarcodeConfiguration>(), false);
            // If the provider yields null, null is returned rather than an empty list. Entries
            // whose Item is null are dropped, so three entries with one empty give two setups.
            return (await provider.Provide())?.Where(x => x?.Item != null).Select(x => x.Item).ToList();
        }

        /// <summary>
        /// The default setup of a new category writes the given parameter.
        /// </summary>
        public static RepositoryManager<QrBarcodeConfiguration> ConstructRepositoryManager(DisplayUnit displayUnit, string builtInCategoryName,
            IEventAggregator eventAggregator, EntryGuidAndName markParameter)
        {
            // The root location and the category-relative subfolder are passed separately.
            // Together they give the same path that GetFolder builds.
            return new RepositoryManagerFactory<QrBarcodeConfiguration>().ConstructRepositoryManager(eventAggregator,
                Core.Core.GetActiveConfigurationsLocation(displayUnit), Path.Combine(builtInCategoryName, FolderName),
                new DefaultFactory(builtInCategoryName, markParameter), true);
        }

        private class DefaultFactory : IFactory<QrBarcodeConfiguration>
        {
            private readonly string _builtInCategoryName;
            private readonly EntryGuidAndName _markParameter;

            public DefaultFactory(string builtInCategoryName, EntryGuidAndName markParameter)
            {
                _builtInCategoryName = builtInCategoryName;
                _markParameter = markParameter;
            }

            public QrBarcodeConfiguration Construct() => new QrBarcodeConfiguration
            {
                ConfigurationName = RepositoryManager<QrBarcodeConfiguration>.DefaultConfigurationName,
                IsPedefinedConfig = true,
                MarkParameter = _markParameter,
                CategoryId = Enum.TryParse(_builtInCategoryName, out BuiltInCategory bic) ? (int)bic : -1,
            };
        }
    }
}
