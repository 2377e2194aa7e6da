using Autodesk.Revit.DB;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Revit.Extentions.InsertElements.ByCategory;

namespace BrinoNo.Revit.Extentions.InsertElements.RevitApi.ProcessingData
{
    /// <summary>
    /// A rule as an insert ran it: the configured rule, the component it placed and the
    /// parameters it used.
    /// </summary>
    public class Rule
    {
        public Rule(RulesConfiguration.RulesConfigurationItem item, Element component, RuleParameterSet parameterSet)
        {
            Item = item;
            Component = component;
            ParameterSet = parameterSet;
        }

        public RulesConfiguration.RulesConfigurationItem Item { get; }

        public Element Component { get; }

        public RuleParameterSet ParameterSet { get; }
    }
}
