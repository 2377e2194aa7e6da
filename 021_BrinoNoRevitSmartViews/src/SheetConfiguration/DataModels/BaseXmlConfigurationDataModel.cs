/*
 * Holds a named sheet configuration with an identifier, timestamp and predefined flag, and saves
 * itself as XML in the configuration folder, creating that folder first if needed.
 */
namespace BrinoNo.Revit.SmartViews.SheetConfiguration.DataModels
{
    using BrinoNo.Utilities;
    using System;
    using System.IO;

    public class BaseXmlConfigurationDataModel
    {
        /// <summary>
        /// Each new instance gets a fresh random identifier, and the setter lets a loaded value
        /// replace it.
        /// </summary>
        private string _guid = Guid.NewGuid().ToString();
        public DateTime Date = DateTime.Now;

        public string ConfigurationName { get; set; }

        public string GUID
        {
            get
            {
                return this._guid;
            }
            set
            {
                this._guid = value;
            }
        }

        public bool IsPedefinedConfig { get; set; }

        /// <summary>
        /// Returns true when the configuration was saved, and false when saving throws.
        /// </summary>
        public bool Persist(string name = "")
        {
            try
            {
                // Date is refreshed before writing, so the saved file carries the save time.
                this.Date = DateTime.Now;
                string pathToConfigs = SheetConfigRepository.GetPathToConfigs();
                if (!Directory.Exists(pathToConfigs))
                {
                    Directory.CreateDirectory(pathToConfigs);
                }
                // A null or whitespace name falls back to ConfigurationName, so ConfigurationName
                // "A1" with no name writes "A1.xml".
                if (string.IsNullOrWhiteSpace(name))
                {
                    AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(pathToConfigs, this.ConfigurationName + ".xml"));
                }
                else
                {
                    AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(pathToConfigs, name + ".xml"));
                }
            }
            catch (Exception)
            {
                // Date has already been updated in memory even when the save fails.
                return false;
            }
            return true;
        }
    }
}
