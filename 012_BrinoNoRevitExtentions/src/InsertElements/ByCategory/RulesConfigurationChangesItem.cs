using System;
using System.Linq;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;

namespace BrinoNo.Revit.Extentions.InsertElements.ByCategory
{
    /// <summary>
    /// The parameters the user set for one rule.
    /// </summary>
    [Serializable]
    public class RulesConfigurationChangesItem
    {
        public Guid RuleUID { get; set; }
        public RuleParameterSet ParameterSet { get; set; }

        /// <summary>
        /// True while the configuration still has the rule, with the same parameters.
        /// </summary>
        public bool Check(RulesConfiguration rulesConfiguration)
        {
            RulesConfiguration.RulesConfigurationItem item = rulesConfiguration.Items.FirstOrDefault(i => i.RuleUID == RuleUID);
            return item != null && item.ParameterSet.RuleParameters.Select(p => p.Name)
                .All(name => ParameterSet.GetRuleParameter(name) != null);
        }
    }
}
