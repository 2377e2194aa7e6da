using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using BrinoNo.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration
{
    /// <summary>
    /// A named configuration of how the parts or the sheathing of a wall are laid out, split and
    /// joined, saved as one XML file of its folder.
    /// </summary>
    public abstract class PartOrSheathingConfigurationVMBase
    {
        public string ConfigurationName { get; set; }

        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public bool IsPedefinedConfig { get; set; }

        public SheatingDimensions SheatingDimensionSettings { get; set; } = new SheatingDimensions();

        public SheathingSidesSettings SheatingLayoutSettings { get; set; } = new SheathingSidesSettings();

        public SheathingSidesSettings SheatingMarkSettings { get; set; } = new SheathingSidesSettings();

        public SheathingSidesSettings AdditionalOpeningOffsets { get; set; } = new SheathingSidesSettings();

        public CornerConnectionSet LConnectionSettings { get; set; } = new CornerConnectionSet();

        public CornerConnectionSet VConnectionSettings { get; set; } = new CornerConnectionSet();

        public FreeEndConnectionSet FreeEndConnectionSettings { get; set; } = new FreeEndConnectionSet();

        public TConnectionSet TConnectionSettings { get; set; } = new TConnectionSet();

        public UiGroupCaption CncNailingSettings { get; set; } = new UiGroupCaption();

        /// <summary>
        /// The division profiles of the document the configuration can choose from.
        /// </summary>
        [XmlIgnore]
        public List<SerializedType> AvailableDivisionProfiles { get; set; } = new List<SerializedType>();

        protected abstract string GetPathToConfigs();

        /// <summary>
        /// Saves the configuration as the file of the name, else of its own name.
        /// </summary>
        public bool Persist(string name = "")
        {
            var folder = GetPathToConfigs();
            Directory.CreateDirectory(folder);
            AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(folder, (string.IsNullOrWhiteSpace(name) ? ConfigurationName : name) + ".xml"));
            return true;
        }

        public override string ToString()
        {
            return ConfigurationName;
        }
    }
}
