/*
 * Serializable record of the CLT batch-numbering XML file, holding the GUIDs of the selected
 * elements and types configurations as public fields.
 */
namespace BrinoNo.Revit.SortMark.BuisnessLogic.BatchNumbering.Persistance
{
    using Repository.Configuration;
    using Repository.Configuration.Interfaces;
    using System;

    [Serializable]
    public class BatchNumberingNumberElementsAndTypes : IXmlConfiguration, IConfiguration
    {
        public string GUID { get; set; }
        public string ConfigurationName { get; set; } = "CLTElementsTypes";
        public bool IsPedefinedConfig { get; set; } = true;
        public string NumberTypesGUID;
        public string NumberElementsGUID;
    }
}
