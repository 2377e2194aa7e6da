/*
 * Data model for a saved batch numbering configuration: a named list of per-category entries
 * identified by a GUID. Each entry says whether its category is numbered and which configuration
 * GUID applies to it.
 */
namespace BrinoNo.Revit.SortMark.BuisnessLogic.BatchNumbering.Persistance
{
    using Repository.Configuration;
    using Repository.Configuration.Interfaces;
    using System.Collections.Generic;

    public class ElementsBatchNumeringConfiguration
        : IConfiguration, IXmlConfiguration
    {
        //---- Properties ---- //
        public List<CategoryBatchNumeringConfiguration> BatchNumberingConfigItems { get; set; }
                    = new List<CategoryBatchNumeringConfiguration>();

        public string GUID { get; set; }
        public string ConfigurationName { get; set; }
        public bool IsPedefinedConfig { get; set; }
    }
    public class CategoryBatchNumeringConfiguration
    {
        /// <summary>
        /// Entries start with CategoryId -1 until a category is assigned.
        /// </summary>
        public int CategoryId { get; set; } = -1;
        public bool Perform { get; set; }
        public string ConfigurationGuid { get; set; }
    }
}
