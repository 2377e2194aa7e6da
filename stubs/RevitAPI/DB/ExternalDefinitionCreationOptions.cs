// Stand-in for Revit's Autodesk.Revit.DB.ExternalDefinitionCreationOptions: what a new shared parameter definition is made from.
using System;

namespace Autodesk.Revit.DB
{
    public class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ForgeTypeId dataType)
        {
            Name = name;
            SetDataType(dataType);
        }

        public string Name { get; set; }

        public Guid GUID { get; set; } = Guid.Empty;

        public string Description { get; set; } = string.Empty;

        public bool Visible { get; set; } = true;

        public bool UserModifiable { get; set; } = true;

        private ForgeTypeId _dataType;

        public ForgeTypeId GetDataType() => _dataType;

        /// <summary>
        /// A null data type becomes an empty ForgeTypeId here, where Revit throws
        /// ArgumentNullException.
        /// </summary>
        public void SetDataType(ForgeTypeId dataType) { _dataType = dataType ?? new ForgeTypeId(); }
    }
}
