/*
 * Holds the persistable select items used for sorting elements by sort mark, starting as an empty
 * list.
 */
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class SortElementsBySortMarkConfiguration
    {
        public List<PersistableConfigurationSelectItemModel> Items { get; set; } =
            new List<PersistableConfigurationSelectItemModel>();
    }
}
