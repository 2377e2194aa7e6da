using System;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.Extentions.InsertElements.ByCategory
{
    /// <summary>
    /// The rule parameters the user changed, kept per rule in the application data.
    /// </summary>
    [Serializable]
    public class RulesConfigurationChanges
    {
        public const string FileName = "RulesConfigurationChanges.xml";

        public List<RulesConfigurationChangesItem> Items { get; set; } = new List<RulesConfigurationChangesItem>();

        public static RulesConfigurationChanges Deserialize()
        {
            return ApplicationData.DeserializeXml(typeof(RulesConfigurationChanges), FileName) as RulesConfigurationChanges
                ?? new RulesConfigurationChanges();
        }

        /// <summary>
        /// A copy of the parameters saved for the rule; null when none were saved.
        /// </summary>
        public RuleParameterSet GetParameterSet(RulesConfiguration.RulesConfigurationItem item)
        {
            return Items.FirstOrDefault(i => i.RuleUID == item.RuleUID)?.ParameterSet?.Clone();
        }

        public void Update(RuleParameterSet parameterSet, RulesConfiguration.RulesConfigurationItem item)
        {
            Items.RemoveAll(i => i.RuleUID == item.RuleUID);
            Items.Add(new RulesConfigurationChangesItem { RuleUID = item.RuleUID, ParameterSet = parameterSet });
            ApplicationData.SerializeXml(this, FileName);
        }
    }
}
