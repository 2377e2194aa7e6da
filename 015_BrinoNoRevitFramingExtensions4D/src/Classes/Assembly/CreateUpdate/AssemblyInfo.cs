using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils.PersistanceUtils;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    /// <summary>
    /// What an assembly instance keeps in extensible storage: the name of the configuration it was
    /// made by and, when it has one of its own, its instance configuration.
    /// </summary>
    public class AssemblyInfo
    {
        private static readonly GeneralElementSchema<AssemblyInfo> Schema = new GeneralElementSchema<AssemblyInfo>(
            new Guid("5B2E9C47-81D3-4A6F-B0E2-3C7D9A1F4E68"), "SmartAssemblyInfo", "The configuration of a smart assembly.", "SmartAssemblyInfo");

        public string ConfigurationName { get; set; }

        public AssemblyInstanceConfiguration InstanceConfiguration { get; set; }

        /// <summary>
        /// What the assembly keeps; an empty one when it keeps nothing.
        /// </summary>
        public static AssemblyInfo Get(AssemblyInstance assembly)
        {
            return Schema.GetInfo(assembly) ?? new AssemblyInfo();
        }

        /// <summary>
        /// The assembly's own configuration; null when it has none.
        /// </summary>
        public static AssemblyInstanceConfiguration GetInstanceConfiguration(AssemblyInstance assembly)
        {
            return Get(assembly).InstanceConfiguration;
        }

        /// <summary>
        /// Needs an open transaction.
        /// </summary>
        public void PersistOn(AssemblyInstance assembly)
        {
            Schema.SaveInfo(assembly, this);
        }
    }

    /// <summary>
    /// The configuration kept on one assembly instance, with the dimensioning settings it uses.
    /// </summary>
    public class AssemblyInstanceConfiguration
    {
        public DefaultWorkShopmanager Configuration { get; set; }

        public List<SmartAssembliesSettingsVM> DimensionConfigurations { get; set; }
    }
}
