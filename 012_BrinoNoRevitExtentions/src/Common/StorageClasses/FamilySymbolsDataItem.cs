using System;

namespace BrinoNo.Revit.Extentions.Common.StorageClasses
{
    /// <summary>
    /// A family type by its category, family and type names.
    /// </summary>
    [Serializable]
    public class FamilySymbolsDataItem
    {
        public string Category { get; set; }
        public string Family { get; set; }
        public string Type { get; set; }
    }
}
