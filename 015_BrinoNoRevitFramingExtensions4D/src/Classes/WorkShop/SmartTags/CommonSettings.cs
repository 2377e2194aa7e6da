using System.Collections.Generic;
using BrinoNo.CommonControls.Filtering.Implementations.Persistance;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// Settings a rule applies in every view type: the filter lines an element must pass to be
    /// tagged by the rule.
    /// </summary>
    public class CommonSettings
    {
        public CommonSettings()
        {
        }

        public CommonSettings(int category)
        {
            Category = category;
        }

        public int Category { get; set; } = -1;

        public List<PersistedFilter> Filters { get; set; } = new List<PersistedFilter>();
    }
}
