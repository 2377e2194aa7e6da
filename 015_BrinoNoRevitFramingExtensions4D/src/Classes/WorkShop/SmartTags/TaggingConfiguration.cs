using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// A named set of tagging rules, one XML file of the tagging configuration folder.
    /// </summary>
    public class TaggingConfiguration
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public string Name { get; set; } = string.Empty;

        public List<TaggingRule> TaggingRules { get; set; } = new List<TaggingRule>();

        public override string ToString()
        {
            return Name;
        }
    }
}
