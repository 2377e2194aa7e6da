using System.Resources;

namespace BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// Captions of rule parameters taken from a resource set by parameter name.
    /// </summary>
    public class RuleParameterSetResourceManager
    {
        public RuleParameterSetResourceManager(string name, ResourceManager resourceManager)
        {
            Name = name;
            ResourceManager = resourceManager;
        }

        public string Name { get; }

        public ResourceManager ResourceManager { get; }

        /// <summary>
        /// The string resource of the key; null when there is none.
        /// </summary>
        public string GetString(string key)
        {
            try
            {
                return ResourceManager.GetString(key);
            }
            catch
            {
                return null;
            }
        }
    }
}
