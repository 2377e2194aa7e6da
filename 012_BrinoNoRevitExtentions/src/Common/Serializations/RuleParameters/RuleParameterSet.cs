using System;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// The settings of a rule, kept by name in the application data folder.
    /// </summary>
    public class RuleParameterSet
    {
        public string SerializationName { get; set; }

        public int CaptionWidth { get; set; }

        public List<RuleParameter> RuleParameters { get; set; } = new List<RuleParameter>();

        /// <summary>
        /// The set saved under the name; null when none is saved or it cannot be read.
        /// </summary>
        public static RuleParameterSet Init(string serializationName)
        {
            var set = ApplicationData.DeserializeXml(typeof(RuleParameterSet), FileName(serializationName), true) as RuleParameterSet;
            if (set != null)
                set.SerializationName = serializationName;
            return set;
        }

        /// <summary>
        /// Saves the named parameters of the set (all of them for no names) under the name.
        /// </summary>
        public static void Serialize(string serializationName, RuleParameterSet set, string[] parameterNames)
        {
            if (set == null)
                return;
            var saved = new RuleParameterSet
            {
                SerializationName = serializationName,
                CaptionWidth = set.CaptionWidth,
                RuleParameters = set.RuleParameters.Where(p => parameterNames == null || parameterNames.Contains(p.Name)).ToList(),
            };
            ApplicationData.SerializeXml(saved, FileName(serializationName));
        }

        public RuleParameter GetRuleParameter(string name) => RuleParameters?.FirstOrDefault(p => p.Name == name);

        public bool GetValueBoolean(string name)
        {
            return bool.TryParse(GetRuleParameter(name)?.ValueString, out bool value) && value;
        }

        public int GetValueInteger(string name, int defaultValue)
        {
            return int.TryParse(GetRuleParameter(name)?.ValueString, out int value) ? value : defaultValue;
        }

        private static string FileName(string serializationName) => "RuleParameters_" + serializationName + ".xml";
    }
}
