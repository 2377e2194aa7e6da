using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.Extentions.Common.StorageClasses
{
    /// <summary>
    /// The family types a tool is limited to.
    /// </summary>
    [Serializable]
    public class FamilySymbolsData
    {
        public List<FamilySymbolsDataItem> Items { get; set; } = new List<FamilySymbolsDataItem>();
    }
}
