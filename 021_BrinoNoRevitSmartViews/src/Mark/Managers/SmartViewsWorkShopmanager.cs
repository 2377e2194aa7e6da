using System;
using System.ComponentModel;
using System.IO;
using BrinoNo.Repository.Configuration;
using BrinoNo.Revit.SmartViews.Mark;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    /// <summary>
    /// A named smart view configuration, saved as an XML file of the view configurations folder.
    /// </summary>
    public class SmartViewsWorkShopmanager : IWorkShopmanager, IXmlConfiguration, IXmlConfigurationWithPersistance<SmartViewsWorkShopmanager>
    {
        public string ConfigurationName { get; set; }

        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public bool IsPedefinedConfig { get; set; }

        public SmartViewConfig SmartViewsConfig { get; set; }

        /// <summary>
        /// Saves the configuration as the file of the name, else of its own name.
        /// </summary>
        public bool Persist(string name = "")
        {
            var folder = SmartViewsSetupRepository.GetPathToConfigs();
            AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(folder, (string.IsNullOrWhiteSpace(name) ? ConfigurationName : name) + ".xml"));
            return true;
        }

        /// <summary>
        /// A changed view may now share its kind and name with another.
        /// </summary>
        public void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SmartViewsConfig?.IsAllItemsUniquelyComparable();
        }

        public override string ToString()
        {
            return ConfigurationName;
        }
    }
}
